namespace FentaTix.Polling.Info
{
    /// <summary>
    /// Carries a poll's or a choice's values to PollingProvider.
    /// </summary>
    public class Pollinginfo
    {
        public int PollID { get; set; }
        public int PollChoiceID { get; set; }
        public int UserModuleID { get; set; }
        public int PortalID { get; set; }
        public string Question { get; set; }
        public string Choice { get; set; }
        public bool blockMode { get; set; }
    }
}
