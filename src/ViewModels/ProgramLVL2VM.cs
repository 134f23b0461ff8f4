namespace ALTELIN.ViewModels
{
    /// <summary>
    /// The presentations of one session, as EvaluationPresentationVM lists them.
    /// </summary>
    public class ProgramLVL2VM : EvaluationPresentationVM
    {
        public ProgramLVL2VM(string date, string room, string lnAndfnSpeaker, double prs_session)
            : base(date, room, prs_session)
        {
        }
    }
}
