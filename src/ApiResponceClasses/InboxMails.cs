/*
 * Models one mail entry and computes three values on every read: the send date with slashes, an
 * outgoing flag, and an attachment flag.
 */
using System;

namespace Dorrano.ApiResponceClasses
{
    public class InboxMails
    {
        public int messageID { get; set; }
        public string from { get; set; }
        public string subject { get; set; }
        public string isNew { get; set; }
        public string Body { get; set; }
        public string senddate { get; set; }
        /// <summary>
        /// Turns every '-' in senddate into '/'. It throws when senddate is null, and assigning
        /// this property leaves senddate unchanged.
        /// </summary>
        public string senddatehash {

            get
            {
                return senddate.Replace('-', '/');
            }
            set
            {
                value = senddate;
            }   
        }
            public string to { get; set;}
        public string AttachFileName { get; set; }
        public string btnAttach { get; set; }
        public string attachID { get; set; }
        public string filePaths { get; set; }
        /// <summary>
        /// Gives "T" when from is null and "F" otherwise; with no setter, it always follows from.
        /// </summary>
        public string isfromorto
        {
            get
            {
                if (from == null)
                {
                    return "T";
                }
                else
                {
                    return "F";
                }
            }
        }
        /// <summary>
        /// Gives "N" only when AttachFileName has no characters and "Y" for any other text. A null
        /// AttachFileName throws NullReferenceException, and the empty setter ignores assignments.
        /// </summary>
        public string isattach
        {
            get
            {
                if (AttachFileName.Equals(""))
                {
                    return "N";
                }
                else
                {
                    return "Y";
                }
            }
            set
            {

            }
        }
        
    }
}
