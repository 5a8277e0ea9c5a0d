/*
 * Turns each poll and choice operation into a call on SQLHandler, naming a database command and
 * passing a list of named parameters. Every method builds a new List of KeyValuePair entries from
 * its arguments or from a Pollinginfo object, creates its own SQLHandler, and then uses one of
 * three calls: ExecuteNonQuery for writes, ExecuteAsScalar for a single value, or ExecuteAsDataSet
 * for result sets. The class keeps no fields, so calls share no state. Scalar results are
 * converted to int, with 0 standing for no value. Every method rethrows any exception it catches,
 * except that SelectPollIP absorbs a failed conversion.
 */
using System;
using System.Collections.Generic;
using FentaTix.Web.Utilities;
using System.Data.SqlClient;
using System.Data;
using FentaTix.Polling.Info;
namespace FentaTix.Polling
{
    public class PollingProvider
    {
        /// <summary>
        /// Sends the question, blockMode, UserModuleID and PortalID, and returns the command's
        /// scalar result as an int.
        /// </summary>
        public int InsertPoll(Pollinginfo objInf)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@question", objInf.Question));
                paramCollection.Add(new KeyValuePair<string, object>("@blockMode", objInf.blockMode));
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", objInf.UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", objInf.PortalID));
                SQLHandler sqlH = new SQLHandler();
                object scalar = sqlH.ExecuteAsScalar<object>("usp_poll_insert", paramCollection);
                // A null scalar yields 0; otherwise its text is parsed, so a result of 42 becomes
                // 42, and text that is not an integer makes int.Parse throw, which the catch below
                // rethrows.
                return (scalar == null ? 0 : int.Parse(scalar.ToString()));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only pollID, question and blockMode are sent, so the UserModuleID and PortalID on the
        /// Pollinginfo are not used here.
        /// </summary>
        public void UpdatePoll(Pollinginfo objinf)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollID", objinf.PollID));
                paramCollection.Add(new KeyValuePair<string, object>("@question", objinf.Question));
                paramCollection.Add(new KeyValuePair<string, object>("@blockMode", objinf.blockMode));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_poll_update", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Identifies the choice by PollChoiceID and sends the new Choice text along with
        /// UserModuleID and PortalID.
        /// </summary>
        public void UpdateChoice(Pollinginfo objinf)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollChoiceID", objinf.PollChoiceID));
                paramCollection.Add(new KeyValuePair<string, object>("@choice", objinf.Choice));
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", objinf.UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", objinf.PortalID));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_PollChoices_update", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes only the choice ID, so the caller needs no Pollinginfo to remove a choice.
        /// </summary>
        public void DeleteChoice(int choiceID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@PollChoiceID", choiceID));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_PollChoices_delete", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads PollID and Choice from the Pollinginfo, plus UserModuleID and PortalID;
        /// PollChoiceID is not sent.
        /// </summary>
        public void InsertChoice(Pollinginfo objinf)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("pollID", objinf.PollID));
                paramCollection.Add(new KeyValuePair<string, object>("choice", objinf.Choice));
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", objinf.UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", objinf.PortalID));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_PollChoices_insert", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the DataSet the command produces for this poll; pollID, UserModuleID and
        /// PortalID are passed as given, with no checks in this method.
        /// </summary>
        public DataSet SelectPoll(int pollID,int UserModuleID,int PortalID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollID", pollID));
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", PortalID));
                SQLHandler sqlH = new SQLHandler();
                return sqlH.ExecuteAsDataSet("usp_poll_select", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the ID the command reports as a scalar, converted as in InsertPoll, so an empty
        /// result gives 0.
        /// </summary>
        public int getRandomActivePollID(int UserModuleID,int PortalID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", PortalID));
                SQLHandler sqlH = new SQLHandler();
                object scalar = sqlH.ExecuteAsScalar<object>("usp_Poll_getRandomActive", paramCollection);
                return (scalar == null ? 0 : int.Parse(scalar.ToString()));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the integer the command yields for this poll and address pair.
        /// </summary>
        public int SelectPollIP(int pollID, string ip)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollID", pollID));
                paramCollection.Add(new KeyValuePair<string, object>("@IPAddress", ip));
                SQLHandler sqlH = new SQLHandler();                
                object scalar = sqlH.ExecuteAsScalar<object>("usp_PollIPs_select", paramCollection);
                // This inner try keeps conversion errors apart from command errors: a command
                // failure still reaches the outer catch and is rethrown, while a conversion
                // failure is handled just below.
                try
                {
                    return (scalar == null ? 0 : int.Parse(scalar.ToString()));
                }
                catch
                {
                    // Any parse failure, for example a result whose text is abc, gives 0, the same
                    // value as a null result, so callers cannot tell the two apart.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends only the choice ID; this method does no check of the voter's address itself.
        /// </summary>
        public void UpdateChoiceVote(int pollChoiceID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollChoiceID", pollChoiceID));
                SQLHandler sqlH = new SQLHandler(); 
                sqlH.ExecuteNonQuery("usp_PollChoices_vote", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Records the poll ID and address pair through a write command; nothing is returned, so
        /// success shows only as the absence of an exception.
        /// </summary>
        public void InsertPollIP(int pollID, string ip)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollID", pollID));
                paramCollection.Add(new KeyValuePair<string, object>("@IPAddress", ip));
                SQLHandler sqlH = new SQLHandler(); 
                sqlH.ExecuteNonQuery("usp_PollIPs_insert", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the DataSet produced for the given UserModuleID and PortalID; no poll ID is
        /// sent.
        /// </summary>
        public DataSet ListPoll(int UserModuleID,int PortalID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@UserModuleID", UserModuleID));
                paramCollection.Add(new KeyValuePair<string, object>("@PortalID", PortalID));
                SQLHandler sqlH = new SQLHandler();
                return sqlH.ExecuteAsDataSet("usp_poll_list", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends only the poll ID to the delete command.
        /// </summary>
        public void DeletePoll(int pollID)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@pollID", pollID));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_poll_delete", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stores whether a poll is shown or hidden.
        /// </summary>
        public void SaveHideShowPoll(int PollID, bool isActive)
        {
            try
            {
                List<KeyValuePair<string, object>> paramCollection = new List<KeyValuePair<string, object>>();
                paramCollection.Add(new KeyValuePair<string, object>("@PollID", PollID));
                // The bool is stored as an object, so true or false is handed to SQLHandler as the
                // @Active value with no conversion in this method.
                paramCollection.Add(new KeyValuePair<string, object>("@Active", isActive));
                SQLHandler sqlH = new SQLHandler();
                sqlH.ExecuteNonQuery("usp_PollActive_Save", paramCollection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
