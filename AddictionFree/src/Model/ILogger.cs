/*
 * Receives error messages tagged by their source, such as CheckinButton.
 */
namespace AddictionFree.Model
{
    public interface ILogger
    {
        void Error(string tag, string msg);
    }
}
