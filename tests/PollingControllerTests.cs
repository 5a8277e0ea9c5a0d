/*
 * Exercises PollingController against a live database. Each test instance takes a module ID of its
 * own, so listings and active-poll lookups see only that test's polls. Helpers build a poll with
 * choices, then read it back either through SelectPoll (table 0 is the poll row, table 1 its
 * choices) or through ListPoll. Tests that need a neighbouring poll put it under module + 1 and
 * check that it stays out of view.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using FentaTix.Polling;
using FentaTix.Polling.Info;
using Xunit;

// Runs against the MariaDB that setup-db.sh starts. Each test makes its own polls under a module ID
// of its own, so runs and tests leave each other alone.
public class PollingControllerTests
{
    private const int PortalID = 1;
    /// <summary>
    /// Runs start at a random multiple of 1000 so they land far apart, for example 42 gives 42000.
    /// xUnit builds one instance per test, and the Interlocked increment hands each instance the
    /// next ID (42001, 42002, …) even under parallel runs.
    /// </summary>
    private static int lastModule = Random.Shared.Next(1, 1000000) * 1000;
    private readonly PollingController controller = new PollingController();
    private readonly int module = Interlocked.Increment(ref lastModule);

    /// <summary>
    /// Takes the module as a parameter so a test can place a poll under a neighbouring module.
    /// Choices are inserted only after the poll, since each one needs its PollID.
    /// </summary>
    private int NewPoll(int userModuleID, params string[] choices)
    {
        int pollID = controller.InsertPoll(new Pollinginfo { Question = "Tea or coffee?", UserModuleID = userModuleID, PortalID = PortalID });
        foreach (string choice in choices)
        {
            controller.InsertChoice(new Pollinginfo { PollID = pollID, Choice = choice, UserModuleID = userModuleID, PortalID = PortalID });
        }
        return pollID;
    }

    /// <summary>
    /// Reads under this test's module, so a poll created under another module yields no row here.
    /// </summary>
    private DataRow PollRow(int pollID) => controller.SelectPoll(pollID, module, PortalID).Tables[0].Rows[0];

    private object[] PollIDs() => controller.ListPoll(module, PortalID).Tables[0].Rows.Cast<DataRow>().Select(r => r["PollID"]).ToArray();

    private DataTable Choices(int pollID) => controller.SelectPoll(pollID, module, PortalID).Tables[1];

    private int ChoiceID(int pollID, int row) => Convert.ToInt32(Choices(pollID).Rows[row]["PollChoiceID"]);

    [Fact]
    public void InsertPoll_ReturnsTheNewPollsID()
    {
        int pollID = NewPoll(module);

        Assert.True(pollID > 0);
        // Comparing the whole list also shows that the module holds nothing but this poll.
        Assert.Equal(new object[] { pollID }, PollIDs());
    }

    [Fact]
    public void UpdatePoll_ChangesQuestionAndBlockMode()
    {
        int pollID = NewPoll(module);

        controller.UpdatePoll(new Pollinginfo { PollID = pollID, Question = "Milk?", blockMode = true });

        DataRow poll = PollRow(pollID);
        Assert.Equal("Milk?", poll["Question"]);
        Assert.Equal(true, poll["BlockMode"]);
    }

    [Fact]
    public void InsertChoice_AddsAChoiceWithNoVotes()
    {
        int pollID = NewPoll(module, "Tea");

        DataRow choice = Choices(pollID).Rows.Cast<DataRow>().Single();
        Assert.Equal("Tea", choice["Choice"]);
        // The expected value is a boxed int, so this passes only if the column comes back as
        // Int32.
        Assert.Equal(0, choice["Votes"]);
    }

    [Fact]
    public void UpdateChoice_ChangesTheText_WithinItsModule()
    {
        int pollID = NewPoll(module, "Tea");
        int choiceID = ChoiceID(pollID, 0);

        // A different module leaves the text unchanged, so UpdateChoice matches on module as well
        // as choice ID.
        controller.UpdateChoice(new Pollinginfo { PollChoiceID = choiceID, Choice = "Other module", UserModuleID = module + 1, PortalID = PortalID });
        Assert.Equal("Tea", Choices(pollID).Rows[0]["Choice"]);

        controller.UpdateChoice(new Pollinginfo { PollChoiceID = choiceID, Choice = "Green tea", UserModuleID = module, PortalID = PortalID });
        Assert.Equal("Green tea", Choices(pollID).Rows[0]["Choice"]);
    }

    [Fact]
    public void DeleteChoice_RemovesOnlyThatChoice()
    {
        int pollID = NewPoll(module, "Tea", "Coffee");

        controller.DeleteChoice(ChoiceID(pollID, 0));

        Assert.Equal("Coffee", Choices(pollID).Rows.Cast<DataRow>().Single()["Choice"]);
    }

    [Fact]
    public void SelectPoll_ShowsThePollAndItsChoices()
    {
        int pollID = NewPoll(module, "Tea", "Coffee");

        DataSet ds = controller.SelectPoll(pollID, module, PortalID);

        Assert.Equal("Tea or coffee?", ds.Tables[0].Rows[0]["Question"]);
        Assert.Equal(new object[] { "Tea", "Coffee" }, ds.Tables[1].Rows.Cast<DataRow>().Select(r => r["Choice"]));
    }

    [Fact]
    public void SelectPoll_UnderAnotherModuleOrPortal_GivesNoRows()
    {
        int pollID = NewPoll(module, "Tea");

        DataSet otherModule = controller.SelectPoll(pollID, module + 1, PortalID);
        DataSet otherPortal = controller.SelectPoll(pollID, module, PortalID + 1);

        // Both tables of both sets must be empty, which shows the choice table is filtered too and
        // not just the poll row.
        Assert.All(otherModule.Tables.Cast<DataTable>().Concat(otherPortal.Tables.Cast<DataTable>()), t => Assert.Empty(t.Rows));
    }

    [Fact]
    public void GetActivePollID_PicksAnActivePollOfTheModule()
    {
        int pollID = NewPoll(module);
        NewPoll(module + 1);

        // The neighbour module's poll is there to show the lookup never crosses modules.
        Assert.Equal(pollID, controller.getActivePollID(module, PortalID));
    }

    [Fact]
    public void GetActivePollID_NeverPicksAHiddenPoll()
    {
        int hidden = NewPoll(module);
        int shown = NewPoll(module);
        controller.SaveHideShowPoll(hidden, false);

        // Asking ten times gives a lookup that chooses among several active polls repeated chances
        // to land on the hidden one.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(shown, controller.getActivePollID(module, PortalID));
        }
        controller.SaveHideShowPoll(shown, false);
        // With every poll of the module hidden, the lookup yields 0.
        Assert.Equal(0, controller.getActivePollID(module, PortalID));
    }

    [Fact]
    public void UpdateChoiceVote_CountsOneVote()
    {
        int pollID = NewPoll(module, "Tea", "Coffee");

        controller.UpdateChoiceVote(ChoiceID(pollID, 0));

        // The vote counts follow choice order, so only the first choice gained a vote.
        Assert.Equal(new object[] { 1, 0 }, Choices(pollID).Rows.Cast<DataRow>().Select(r => r["Votes"]));
    }

    [Fact]
    public void PollIP_IsRecordedPerPollAndAddress()
    {
        int pollID = NewPoll(module);
        int otherPollID = NewPoll(module);
        Assert.Equal(0, controller.SelectPollIP(pollID, "127.0.0.1"));

        controller.InsertPollIP(pollID, "127.0.0.1");

        // Only "nonzero" is checked, so the exact value returned for a recorded address is not
        // pinned.
        Assert.NotEqual(0, controller.SelectPollIP(pollID, "127.0.0.1"));
        Assert.Equal(0, controller.SelectPollIP(pollID, "127.0.0.2"));
        // A record is keyed on the poll and the address together, so neither the other address nor
        // the other poll matches.
        Assert.Equal(0, controller.SelectPollIP(otherPollID, "127.0.0.1"));
    }

    [Fact]
    public void ListPoll_ListsTheModulesPolls_ActiveOrHidden()
    {
        int first = NewPoll(module);
        int second = NewPoll(module);
        NewPoll(module + 1);
        controller.SaveHideShowPoll(second, false);

        // The hidden poll is still listed, in creation order, and the neighbour module's poll is
        // left out.
        Assert.Equal(new object[] { first, second }, PollIDs());
    }

    [Fact]
    public void DeletePoll_LeavesTheModulesOtherPollAlone()
    {
        int deleted = NewPoll(module, "Tea");
        int kept = NewPoll(module, "Coffee");
        // Recording an address first lets the test check that DeletePoll also clears the address
        // records.
        controller.InsertPollIP(deleted, "127.0.0.1");

        controller.DeletePoll(deleted);

        Assert.Equal(new object[] { kept }, PollIDs());
        // SelectPoll still returns a choice table for the deleted poll, just with no rows.
        Assert.Empty(Choices(deleted).Rows);
        Assert.Equal(0, controller.SelectPollIP(deleted, "127.0.0.1"));
        Assert.Equal("Coffee", Choices(kept).Rows[0]["Choice"]);
    }

    [Fact]
    public void SaveHideShowPoll_HidesAndShowsThePoll()
    {
        int pollID = NewPoll(module);

        controller.SaveHideShowPoll(pollID, false);
        Assert.Equal(false, PollRow(pollID)["IsActive"]);

        controller.SaveHideShowPoll(pollID, true);
        Assert.Equal(true, PollRow(pollID)["IsActive"]);
    }
}
