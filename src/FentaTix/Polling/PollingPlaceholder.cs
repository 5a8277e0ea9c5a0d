/*
 * Declares an empty public class that has no fields, methods or behavior.
 */
namespace FentaTix.Polling
{
    public class PollingPlaceholder
    {
    }
}
