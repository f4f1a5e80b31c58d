/*
 * Platform hook that returns a base URL string.
 */
namespace Dorrano.Interfaces
{
   public interface IBaseUrl

    {
        string Get();
    }
}
