/*
 * Reports through one read-only flag whether shutdown may currently proceed.
 */
namespace App.Options
{
    public interface IShutdownGuard
    {
        bool IsShutDownAllowed
        {
            get;
        }
    }
}
