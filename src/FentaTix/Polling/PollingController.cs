/*
 * Forwards poll and choice operations from callers to PollingProvider, one method per database
 * action. Each method creates a fresh PollingProvider, passes its arguments through unchanged and
 * returns whatever the provider returns, so the class holds no fields and no state is shared
 * between calls. InsertPoll, UpdatePoll and SaveHideShowPoll wrap the call in a catch that
 * rethrows the caught exception, while the remaining methods let exceptions pass straight through.
 * Callers must supply UserModuleID and PortalID wherever a method takes them, because the provider
 * sends them as parameters along with the poll data.
 */
using System;
using FentaTix.Web.Utilities;
using System.Data.SqlClient;
using System.Data;
using FentaTix.Polling.Info;
namespace FentaTix.Polling
{
    public class PollingController
    {
        /// <summary>
        /// Returns the provider's integer result for the inserted poll, which is 0 when the
        /// database returns no value.
        /// </summary>
        public int InsertPoll(Pollinginfo objInf)
        {
            try
            {
                PollingProvider objPoll = new PollingProvider();
                return objPoll.InsertPoll(objInf);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void UpdatePoll(Pollinginfo objinf)
        {
            try
            {
                PollingProvider objPoll = new PollingProvider();
                objPoll.UpdatePoll(objinf);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public void UpdateChoice(Pollinginfo objInf)
        {
            PollingProvider objPoll;
            objPoll = new PollingProvider();
            objPoll.UpdateChoice(objInf);
        }

        public void DeleteChoice(int choiceID)
        {
            PollingProvider objPoll;
            objPoll = new PollingProvider();
            objPoll.DeleteChoice(choiceID);
        }

        public void InsertChoice(Pollinginfo objinf)
        {
            PollingProvider objPoll;
            objPoll = new PollingProvider();
            objPoll.InsertChoice(objinf);
        }

        public DataSet SelectPoll(int pollID, int UserModuleID, int PortalID)
        {
            PollingProvider objPoll = new PollingProvider();
            return objPoll.SelectPoll(pollID, UserModuleID, PortalID);
        }

        /// <summary>
        /// This calls the provider's getRandomActivePollID, so the result is 0 when no value comes
        /// back.
        /// </summary>
        public int getActivePollID(int UserModuleID, int PortalID)
        {
            PollingProvider objPoll = new PollingProvider();
            return objPoll.getRandomActivePollID(UserModuleID, PortalID);
        }

        /// <summary>
        /// Returns the provider's integer for this poll and address; the provider turns a missing
        /// or non-numeric result into 0 rather than throwing.
        /// </summary>
        public int SelectPollIP(int pollID, string ip)
        {
            PollingProvider objPoll = new PollingProvider();
            return objPoll.SelectPollIP(pollID, ip);
        }

        public void UpdateChoiceVote(int pollChoiceID)
        {
            PollingProvider objPoll = new PollingProvider();
            objPoll.UpdateChoiceVote(pollChoiceID);
        }
        
        public void InsertPollIP(int pollID, string ip)
        {
            PollingProvider objPoll = new PollingProvider();
            objPoll.InsertPollIP(pollID, ip);
        }

        public DataSet ListPoll(int UserModuleID, int PortalID)
        {
            PollingProvider objPoll = new PollingProvider();
            return objPoll.ListPoll(UserModuleID, PortalID);
        }

        public void DeletePoll(int pollID)
        {
            PollingProvider objPoll = new PollingProvider();
            objPoll.DeletePoll(pollID);
        }

        public void SaveHideShowPoll(int PollID, bool isActive)
        {
            try
            {
                PollingProvider objPoll = new PollingProvider();
                objPoll.SaveHideShowPoll(PollID, isActive);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
