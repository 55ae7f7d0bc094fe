namespace SmaPri.Server.Printer
{
    /// <summary>
    /// 印刷キューのジョブ: the job and the account it is printed as.
    /// </summary>
    public class PrintJobsInfo
    {
        public PrintJobsInfo(string jobid, string id, string pass, string domain)
        {
            Jobid = jobid;
            Id = id;
            Pass = pass;
            Domain = domain;
        }

        public string Jobid { get; private set; }
        public string Id { get; private set; }
        public string Pass { get; private set; }
        public string Domain { get; private set; }
    }
}
