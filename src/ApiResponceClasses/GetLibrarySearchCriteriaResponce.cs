/*
 * Models the reply that holds library search filter options: one AllCriterias object bundling
 * eight arrays. The arrays cover subcategories, modalities, users, folders, severities, sex,
 * date-added choices and approval levels, and each entry pairs an id with a name.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetLibrarySearchCriteriaResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public AllCriterias data { get; set; }
    }

    /// <summary>
    /// Each array is null until it is set, so code that loops over one must check for null first.
    /// </summary>
    public class AllCriterias
    {
        public Subcategorylst[] subcategorylst { get; set; }
        public Modalitylst[] modalitylst { get; set; }
        public Systemuserlst[] systemUserlst { get; set; }
        public Folderslst[] folderslst { get; set; }
        /// <summary>
        /// Unlike its neighbours, this property's name begins with a capital letter, the same as
        /// its type name.
        /// </summary>
        public Severitylst[] Severitylst { get; set; }
        public Sexlst[] sexlst { get; set; }
        public Dateaddedlst[] dateAddedlst { get; set; }
        public Approvallst[] approvallst { get; set; }
    }

    public class Approvallst
    {
        public int LevelID { get; set; }
        public string LevelName { get; set; }
    }
    

    public class Subcategorylst
    {
        public int SubCategoryID { get; set; }
        public string SubCategoryName { get; set; }
    }

    public class Modalitylst
    {
        public int ModalityID { get; set; }
        public string ModalityName { get; set; }
    }

    public class Systemuserlst
    {
        public int SystemUserID { get; set; }
        public string FirstName { get; set; }
    }

    public class Folderslst
    {
        public int folderID { get; set; }
        public string Name { get; set; }
    }

    public class Severitylst
    {
        public int StudySeverityID { get; set; }
        public string SeverityName { get; set; }
    }

    /// <summary>
    /// Sexlst and Dateaddedlst hold their ID as a string, while the other lists use int ids.
    /// Comparisons against these two must therefore use text, not numbers.
    /// </summary>
    public class Sexlst
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }

    public class Dateaddedlst
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }
}
