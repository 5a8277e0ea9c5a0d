-- The Polling module's tables and stored procedures, for MariaDB. Rerunning it keeps the data.
-- Inside a procedure a parameter hides a column of the same name, so columns are written with
-- their table's name.

CREATE TABLE IF NOT EXISTS Poll (
    PollID INT AUTO_INCREMENT PRIMARY KEY,
    Question VARCHAR(500) NOT NULL,
    BlockMode BOOLEAN NOT NULL,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    UserModuleID INT NOT NULL,
    PortalID INT NOT NULL
);

CREATE TABLE IF NOT EXISTS PollChoices (
    PollChoiceID INT AUTO_INCREMENT PRIMARY KEY,
    PollID INT NOT NULL,
    Choice VARCHAR(500) NOT NULL,
    Votes INT NOT NULL DEFAULT 0,
    UserModuleID INT NOT NULL,
    PortalID INT NOT NULL
);

CREATE TABLE IF NOT EXISTS PollIPs (
    PollIPID INT AUTO_INCREMENT PRIMARY KEY,
    PollID INT NOT NULL,
    IPAddress VARCHAR(50) NOT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE usp_poll_insert(question VARCHAR(500), blockMode BOOLEAN, UserModuleID INT, PortalID INT)
BEGIN
    INSERT INTO Poll (Question, BlockMode, UserModuleID, PortalID) VALUES (question, blockMode, UserModuleID, PortalID);
    SELECT LAST_INSERT_ID();
END //

CREATE OR REPLACE PROCEDURE usp_poll_update(pollID INT, question VARCHAR(500), blockMode BOOLEAN)
BEGIN
    UPDATE Poll SET Poll.Question = question, Poll.BlockMode = blockMode WHERE Poll.PollID = pollID;
END //

CREATE OR REPLACE PROCEDURE usp_PollChoices_insert(pollID INT, choice VARCHAR(500), UserModuleID INT, PortalID INT)
BEGIN
    INSERT INTO PollChoices (PollID, Choice, UserModuleID, PortalID) VALUES (pollID, choice, UserModuleID, PortalID);
END //

CREATE OR REPLACE PROCEDURE usp_PollChoices_update(pollChoiceID INT, choice VARCHAR(500), UserModuleID INT, PortalID INT)
BEGIN
    UPDATE PollChoices SET PollChoices.Choice = choice
    WHERE PollChoices.PollChoiceID = pollChoiceID AND PollChoices.UserModuleID = UserModuleID AND PollChoices.PortalID = PortalID;
END //

CREATE OR REPLACE PROCEDURE usp_PollChoices_delete(PollChoiceID INT)
BEGIN
    DELETE FROM PollChoices WHERE PollChoices.PollChoiceID = PollChoiceID;
END //

CREATE OR REPLACE PROCEDURE usp_poll_select(pollID INT, UserModuleID INT, PortalID INT)
BEGIN
    SELECT Poll.PollID, Poll.Question, Poll.BlockMode, Poll.IsActive FROM Poll
    WHERE Poll.PollID = pollID AND Poll.UserModuleID = UserModuleID AND Poll.PortalID = PortalID;
    SELECT PollChoices.PollChoiceID, PollChoices.Choice, PollChoices.Votes FROM PollChoices
    WHERE PollChoices.PollID = pollID AND PollChoices.UserModuleID = UserModuleID AND PollChoices.PortalID = PortalID
    ORDER BY PollChoices.PollChoiceID;
END //

CREATE OR REPLACE PROCEDURE usp_Poll_getRandomActive(UserModuleID INT, PortalID INT)
BEGIN
    SELECT Poll.PollID FROM Poll
    WHERE Poll.UserModuleID = UserModuleID AND Poll.PortalID = PortalID AND Poll.IsActive = 1
    ORDER BY RAND() LIMIT 1;
END //

CREATE OR REPLACE PROCEDURE usp_PollIPs_select(pollID INT, IPAddress VARCHAR(50))
BEGIN
    SELECT PollIPs.PollIPID FROM PollIPs WHERE PollIPs.PollID = pollID AND PollIPs.IPAddress = IPAddress LIMIT 1;
END //

CREATE OR REPLACE PROCEDURE usp_PollChoices_vote(pollChoiceID INT)
BEGIN
    UPDATE PollChoices SET PollChoices.Votes = PollChoices.Votes + 1 WHERE PollChoices.PollChoiceID = pollChoiceID;
END //

CREATE OR REPLACE PROCEDURE usp_PollIPs_insert(pollID INT, IPAddress VARCHAR(50))
BEGIN
    INSERT INTO PollIPs (PollID, IPAddress) VALUES (pollID, IPAddress);
END //

CREATE OR REPLACE PROCEDURE usp_poll_list(UserModuleID INT, PortalID INT)
BEGIN
    SELECT Poll.PollID, Poll.Question, Poll.BlockMode, Poll.IsActive FROM Poll
    WHERE Poll.UserModuleID = UserModuleID AND Poll.PortalID = PortalID ORDER BY Poll.PollID;
END //

CREATE OR REPLACE PROCEDURE usp_poll_delete(pollID INT)
BEGIN
    DELETE FROM PollIPs WHERE PollIPs.PollID = pollID;
    DELETE FROM PollChoices WHERE PollChoices.PollID = pollID;
    DELETE FROM Poll WHERE Poll.PollID = pollID;
END //

CREATE OR REPLACE PROCEDURE usp_PollActive_Save(PollID INT, Active BOOLEAN)
BEGIN
    UPDATE Poll SET Poll.IsActive = Active WHERE Poll.PollID = PollID;
END //

DELIMITER ;
