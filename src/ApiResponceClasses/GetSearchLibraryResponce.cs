/*
 * Models a library search reply: message and status text, plus an array of SearchResult rows. Each
 * row is a flat record of one study, with patient, report, category, envelope, discrepancy and
 * audit fields. Fields typed object take whatever value arrives and need a type check before use.
 * The int, bool and DateTime fields can never be null; when unset they keep their defaults of 0,
 * false and DateTime.MinValue, so a zero id does not show that a zero was actually received.
 */
using System;

namespace Dorrano.ApiResponceClasses
{
    class GetSearchLibraryResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public SearchResult[] data { get; set; }
    }

    public class SearchResult
    {
        public int folderid { get; set; }
        /// <summary>
        /// bodypart and speciality are typed object, and separate int properties named bodyPartId
        /// and specialityId appear further down.
        /// </summary>
        public object bodypart { get; set; }
        public object speciality { get; set; }
        /// <summary>
        /// clinicalSignificance and the ClinicalSignificance further down are two distinct
        /// properties whose names differ only in letter case, and each holds its own int.
        /// </summary>
        public int clinicalSignificance { get; set; }
        public int reportingPhysician { get; set; }
        public int StudyID { get; set; }
        public int ImagesCount { get; set; }
        public int Status { get; set; }
        public int isanonymized { get; set; }
        public string ACRCode { get; set; }
        public int SeverityID { get; set; }
        public object ReportPathName { get; set; }
        public object AccessionNumber { get; set; }
        public int PatientID { get; set; }
        public object StudyUID { get; set; }
        public string StudyDescription { get; set; }
        public object StudyNumber { get; set; }
        public object StudyDate { get; set; }
        public object ReceiveDate { get; set; }
        /// <summary>
        /// StudyTime is a DateTime, while StudyDate and ReceiveDate above are typed object, so
        /// these neighbouring dates must be handled differently.
        /// </summary>
        public DateTime StudyTime { get; set; }
        public int ReferralID { get; set; }
        public int DiagnosisCategoryID { get; set; }
        public int Age { get; set; }
        public object UnneededImagesRemoved { get; set; }
        public int StudySeverityID { get; set; }
        public int StudyTypeID { get; set; }
        public object StudyTypeName { get; set; }
        public object PatientSex { get; set; }
        public object PatientHistory { get; set; }
        /// <summary>
        /// PatientAge holds a single age, while PatientAgeFrom and PatientAgeTo hold the two ends
        /// of a range; all three read 0 when unset.
        /// </summary>
        public int PatientAge { get; set; }
        public int PatientAgeFrom { get; set; }
        public int PatientAgeTo { get; set; }
        public object PatientCode { get; set; }
        public object PatientName { get; set; }
        public int StudyModalityID { get; set; }
        public int DiagnosisID { get; set; }
        public object Pediatric { get; set; }
        public int ApprovedLevel { get; set; }
        public string ApprovedLevelName { get; set; }
        public object Modality { get; set; }
        public string CategoryStr { get; set; }
        public string SubCategoryStr { get; set; }
        public string ModalityName { get; set; }
        public object PathologyName { get; set; }
        public object SystemName { get; set; }
        public string DiagnosisStr { get; set; }
        public object StatusStr { get; set; }
        public string ProviderStr { get; set; }
        public int ProviderID { get; set; }
        public string SeverityName { get; set; }
        public object Images { get; set; }
        /// <summary>
        /// ImagesObjects is an array of object and is null until set, whereas Images is a single
        /// object.
        /// </summary>
        public object[] ImagesObjects { get; set; }
        public object IsReported { get; set; }
        public object IsExame { get; set; }
        public int EnvelopID { get; set; }
        public object EnvelopName { get; set; }
        public int StudiesCount { get; set; }
        public bool bOnly { get; set; }
        public int EnvelopesCount { get; set; }
        public string MachineIP { get; set; }
        public string FirstName { get; set; }
        public string DDX { get; set; }
        /// <summary>
        /// PublishDate is text rather than a DateTime, unlike Modified a few lines below.
        /// </summary>
        public string PublishDate { get; set; }
        public int ProvidedBy { get; set; }
        public int PublishedBy { get; set; }
        public DateTime Modified { get; set; }
        public int LastModifiedBy { get; set; }
        public string publisherName { get; set; }
        public object ProviderName { get; set; }
        public object ModalityDescription { get; set; }
        public object publisherEmail { get; set; }
        public object InstitutionName { get; set; }
        public object ParentStudyId { get; set; }
        public object ClinicalFindings { get; set; }
        public object History { get; set; }
        public object Reason { get; set; }
        public int ClinicianId { get; set; }
        public object OriginalReport { get; set; }
        public object FinalReport { get; set; }
        public int DisBodyPartId { get; set; }
        public int DisSpecialityId { get; set; }
        public int ClinicalSignificance { get; set; }
        public object DiscrepancyId { get; set; }
        public object ReportingPhysicianName { get; set; }
        public int SubCategory { get; set; }
        public int languageid { get; set; }
        public int DiscrepancyTypeId { get; set; }
        /// <summary>
        /// isBookmark reads false whenever nothing sets it.
        /// </summary>
        public bool isBookmark { get; set; }
        public int bodyPartId { get; set; }
        public int specialityId { get; set; }
        public object patientDateOfBirth { get; set; }
        public object FilePathName { get; set; }
        public object PathName { get; set; }
        public object FileName { get; set; }
        public object PacsUserName { get; set; }
        public object Code { get; set; }
        public object Name { get; set; }
        public int CategoryID { get; set; }
        public int SubCategoryID { get; set; }
        /// <summary>
        /// The members from here on, mostly Object-prefixed, describe the stored record itself: its
        /// type, status, creator, modifier, IP values and dates. They sit apart from the study
        /// fields above.
        /// </summary>
        public DateTime ObjectDateTime { get; set; }
        public int ObjectobjectType { get; set; }
        public int ObjectID { get; set; }
        public object CategoryName { get; set; }
        public object SubCategoryName { get; set; }
        public object ObjectTypeName { get; set; }
        public int UpdateState { get; set; }
        public int ObjectCreationUserID { get; set; }
        public int ObjectLastModUserID { get; set; }
        public int StatusID { get; set; }
        public int ObjectStatusID { get; set; }
        public object ObjectStatusName { get; set; }
        public object ObjectCreationIP { get; set; }
        public object ObjectLastModIP { get; set; }
        /// <summary>
        /// ObjectCreationDate and ObjectLassModDate are DateTime values and read DateTime.MinValue
        /// when unset.
        /// </summary>
        public DateTime ObjectCreationDate { get; set; }
        public DateTime ObjectLassModDate { get; set; }
        public bool ObjectNewObject { get; set; }
        public object ObjectDBCommand { get; set; }
        public int ObjectUseDataBaseEngine { get; set; }


    }
}
