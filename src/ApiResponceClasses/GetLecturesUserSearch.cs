/*
 * Models a reply that lists a user's lectures. Each LectureResults entry carries publication and
 * approval flags as strings, together with title, category, file paths and a creation date shown
 * with slashes.
 */
using System;

namespace Dorrano.ApiResponceClasses
{
    class GetLecturesUserSearch
    {
        public string message { get; set; }
        public string status { get; set; }
        public LectureResults[] data { get; set; }
    }

    public class LectureResults
    {
        public string title { get; set; }
        public string category { get; set; }
        public string speciality { get; set; }
        public string publicecture { get; set; }
        public string approved { get; set; }
        public string ppt { get; set; }
        public string creationdate { get; set; }
        /// <summary>
        /// Each read builds the value from creationdate by turning every '-' into '/'. A null
        /// creationdate makes the getter throw, and assigning this property never changes
        /// creationdate.
        /// </summary>
        public string up_creationdate
        {
            get
            {
                return creationdate.Replace('-', '/');
            }
            set
            {
                value = creationdate;
            }
        }
        public string lecturePath { get; set; }
        public string sessionid { get; set; }
        public string notes { get; set; }

    }
}
