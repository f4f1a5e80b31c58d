/*
 * Models an agreement update reply as an int code plus a bool flag.
 */
namespace Dorrano.ApiResponceClasses
{
    class UpdateAgreementResponce
    {
        public int code { get; set; }
        public bool isAgreement { get; set; }
    }
}
