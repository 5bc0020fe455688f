/*
 * Records the ids returned for one message sent to a rural land agency: agency code, Msg,
 * conversation, send and IdPlanete. ISaferService.SaveSaferHistoMessageId takes a list of them.
 */
namespace Authentic.Portail.Data
{
    public class IdentifiantsEnvoiSafer
    {
        public string CodeSafer { get; set; }
        public string Msg { get; set; }
        public string IdConversation { get; set; }
        public string IdEnvoi { get; set; }
        public string IdPlanete { get; set; }

        /// <summary>
        /// Assigns the five strings in parameter order; swapping two arguments compiles silently.
        /// </summary>
        public IdentifiantsEnvoiSafer(string pCcodeSafer, string pMsg, string pIdConversation, string pIdEnvoi, string pIdPlanete)
        {
            CodeSafer = pCcodeSafer;
            Msg = pMsg;
            IdConversation = pIdConversation;
            IdEnvoi = pIdEnvoi;
            IdPlanete = pIdPlanete;
        }

    }
}
