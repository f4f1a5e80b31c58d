/*
 * Carries a message, a status and an array of events, each with a string id, title and notes and a
 * numeric creator id.
 */
namespace Dorrano.ApiResponceClasses
{
    class EventResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public Events[] data { get; set; }
    }
    public class Events
    {
        public string eventId { get; set; }
        public string eventTitle { get; set; }
        public string eventNotes { get; set; }
        public int createdBy { get; set; }
    }
}
