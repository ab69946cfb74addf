CREATE TABLE IF NOT EXISTS Users (
  pId TEXT NOT NULL PRIMARY KEY, Username TEXT NOT NULL, ApplicationName TEXT NOT NULL,
  Email TEXT NULL, Comment TEXT NULL, Password TEXT NOT NULL, PasswordQuestion TEXT NULL, PasswordAnswer TEXT NULL,
  IsApproved INTEGER NULL, LastActivityDate DATETIME NULL, LastLoginDate DATETIME NULL, LastPasswordChangedDate DATETIME NULL,
  CreationDate DATETIME NULL, IsOnLine INTEGER NULL, IsLockedOut INTEGER NULL, LastLockedOutDate DATETIME NULL,
  FailedPasswordAttemptCount INTEGER NULL, FailedPasswordAttemptWindowStart DATETIME NULL,
  FailedPasswordAnswerAttemptCount INTEGER NULL, FailedPasswordAnswerAttemptWindowStart DATETIME NULL,
  UNIQUE (Username, ApplicationName));
