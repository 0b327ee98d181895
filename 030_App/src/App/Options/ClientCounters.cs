/*
 * Plain holder of two public integer fields, both defaulting to zero.
 */
namespace App.Options
{
    public class ClientCounters
    {
        public int RetryCount;

        public int TimeoutSeconds;

    }
}
