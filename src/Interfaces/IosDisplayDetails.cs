/*
 * Platform hook that returns display details as a single string.
 */
namespace Dorrano.Interfaces
{
    interface IosDisplayDetails
    {
        string displayDetails();
    }
}
