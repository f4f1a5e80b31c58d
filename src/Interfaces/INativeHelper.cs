/*
 * Platform hook that closes the app.
 */
namespace Dorrano.Interfaces
{
    public interface INativeHelper
    {
       

       void closeapp();
    }
}
