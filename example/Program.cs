/*
 * Drives PollingController through one pass. It inserts a poll, then adds choices under the
 * returned poll ID, and reads everything back through SelectPoll, whose first table holds the poll
 * row and second its choices. Each vote is guarded by an address check. The same module and portal
 * IDs go into every call, because SelectPoll and ListPoll filter on them.
 */
using System;
using System.Data;
using FentaTix.Polling;
using FentaTix.Polling.Info;

// Does a module page's part: creates a poll with its choices, votes once for the first choice from
// one address, and shows the poll and the module's list of polls.
if (args.Length < 2)
{
    // A question plus at least one choice is required, which guarantees the choice row read below
    // exists.
    Console.WriteLine("usage: dotnet run --project example -- \"question\" \"choice\" \"choice\" ...");
    return;
}
const int UserModuleID = 1, PortalID = 1;
const string ip = "127.0.0.1";
PollingController controller = new PollingController();

int pollID = controller.InsertPoll(new Pollinginfo { Question = args[0], UserModuleID = UserModuleID, PortalID = PortalID });
for (int i = 1; i < args.Length; i++)
{
    controller.InsertChoice(new Pollinginfo { PollID = pollID, Choice = args[i], UserModuleID = UserModuleID, PortalID = PortalID });
}
DataSet poll = controller.SelectPoll(pollID, UserModuleID, PortalID);
// The first choice row is used because choices come back in the order they were inserted.
int firstChoiceID = Convert.ToInt32(poll.Tables[1].Rows[0]["PollChoiceID"]);

// The poll is new, so the first attempt counts and the second is turned away.
for (int vote = 1; vote <= 2; vote++)
{
    if (controller.SelectPollIP(pollID, ip) == 0)
    {
        controller.UpdateChoiceVote(firstChoiceID);
        // Recording the address after the count is what makes SelectPollIP return nonzero on the
        // next attempt.
        controller.InsertPollIP(pollID, ip);
        Console.WriteLine($"Vote {vote} from {ip}: counted");
    }
    else
    {
        Console.WriteLine($"Vote {vote} from {ip}: turned away, this address has voted");
    }
}

poll = controller.SelectPoll(pollID, UserModuleID, PortalID);
Console.WriteLine($"\nPoll {pollID}: {poll.Tables[0].Rows[0]["Question"]}");
foreach (DataRow choice in poll.Tables[1].Rows)
{
    Console.WriteLine($"  {choice["Choice"]}: {choice["Votes"]} vote(s)");
}
Console.WriteLine($"\nPolls of module {UserModuleID} in portal {PortalID}:");
foreach (DataRow row in controller.ListPoll(UserModuleID, PortalID).Tables[0].Rows)
{
    Console.WriteLine($"  {row["PollID"]}: {row["Question"]}");
}
