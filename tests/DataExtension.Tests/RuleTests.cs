/*
 * Tests two data-extension pieces against RecordingCommand instead of a server.
 * SqlGetCollationProperties reads the database collation name and LCID through the given command
 * and turns them into a culture and four comparison flags. SqlCommandWrapper writes multi-value
 * parameters into the command text as literal lists for one ExecuteReader, then puts the provider
 * back. It also maps the timeout it is given onto the provider.
 */
using System;
using System.Data;
using System.Globalization;
using Microsoft.ReportingServices.DataProcessing;
using TELVILIO.ReportingServices.DataExtension;
using Xunit;

namespace DataExtension.Tests
{
    public class CollationRuleTests
    {
        /// <summary>
        /// The rows show the flags following the collation name. CI gives case false, AS gives
        /// accent true and AI accent false, KS and WS give kana and width, and BIN2 gives all four.
        /// The culture follows the LCID column, for example 1041 to ja-JP and 1031 to de-DE.
        /// </summary>
        [Theory]
        [InlineData("Latin1_General_CI_AS", 1033, "en-US", false, true, false, false)]
        [InlineData("Latin1_General_BIN2", 1033, "en-US", true, true, true, true)]
        [InlineData("Japanese_CS_AS_KS_WS", 1041, "ja-JP", true, true, true, true)]
        [InlineData("SQL_Latin1_General_CP1_CI_AI", 1033, "en-US", false, false, false, false)]
        [InlineData("German_PhoneBook_CS_AI", 1031, "de-DE", true, false, false, false)]
        public void CultureAndFlagsComeFromTheDatabaseCollation(string collation, int lcid, string culture, bool cs, bool accent, bool kana, bool width)
        {
            var command = new RecordingCommand();
            command.Result.Columns.Add("Collation", typeof(string));
            command.Result.Columns.Add("LCID", typeof(int));
            command.Result.Rows.Add(collation, lcid);

            CultureInfo info; bool c, a, k, w;
            Assert.True(SqlGetCollationProperties.GetCollationProperties(command, out info, out c, out a, out k, out w));
            Assert.Equal(culture, info.Name);
            Assert.Equal(new[] { cs, accent, kana, width }, new[] { c, a, k, w });
            // The command text must ask for DATABASEPROPERTYEX(DB_NAME(), 'Collation'), so the
            // collation read is the current database's.
            Assert.Contains("DATABASEPROPERTYEX(DB_NAME(), 'Collation')", command.ExecutedText);
        }

        [Fact]
        public void AFailedQueryGivesFalseAndNoCulture()
        {
            // ExecuteReader throws the recorded failure, so GetCollationProperties has to catch it
            // and answer false with a null culture.
            var command = new RecordingCommand { Failure = new InvalidOperationException("no server") };
            CultureInfo info; bool c, a, k, w;
            Assert.False(SqlGetCollationProperties.GetCollationProperties(command, out info, out c, out a, out k, out w));
            Assert.Null(info);
        }
    }

    public class MultiValueRewritingTests
    {

        static SqlCommandWrapper Command(RecordingCommand provider, string text)
        {
            var command = new SqlCommandWrapper(provider);
            command.CommandText = text;
            var region = (IDataMultiValueParameter)command.CreateParameter();
            region.ParameterName = "@Region";
            region.Values = new object[] { "North", "O'Hare", 7 };
            command.Parameters.Add(region);
            var regionName = command.CreateParameter();
            regionName.ParameterName = "@RegionName";
            regionName.Value = "x";
            command.Parameters.Add(regionName);
            return command;
        }

        [Fact]
        public void ValuesReplaceThePlaceholderOnlyForTheRun()
        {
            var provider = new RecordingCommand();
            const string text = "SELECT * FROM Sales WHERE Region IN (@Region) AND Name = @RegionName OR Region IN (@region)";
            var command = Command(provider, text);

            using (var reader = command.ExecuteReader(Microsoft.ReportingServices.DataProcessing.CommandBehavior.SingleResult)) { }

            // Both @Region and the lower-case @region become N'North', N'O''Hare', 7. Strings are
            // written as N-prefixed literals with the apostrophe doubled, and the int is written
            // bare. @RegionName is left untouched even though it starts with @Region, and only it
            // reaches the provider as a parameter.
            Assert.Equal("SELECT * FROM Sales WHERE Region IN (N'North', N'O''Hare', 7) AND Name = @RegionName OR Region IN (N'North', N'O''Hare', 7)", provider.ExecutedText);
            Assert.Equal(new[] { "@RegionName=x" }, provider.ExecutedParameters);
            // After the run the provider's text and both of its parameters are back as they were,
            // so the same command can run again with other values.
            Assert.Equal(text, provider.CommandText);
            Assert.Equal(2, provider.Parameters.Count);
        }

        [Fact]
        public void TheCommandIsRestoredWhenTheRunFails()
        {
            var provider = new RecordingCommand { Failure = new DataException("fails") };
            var command = Command(provider, "SELECT @Region");
            // The provider throws during the run, yet its text and parameters are restored, so the
            // undo also runs on the failure path.
            Assert.Throws<DataException>(() => command.ExecuteReader(Microsoft.ReportingServices.DataProcessing.CommandBehavior.SingleResult));
            Assert.Equal("SELECT @Region", provider.CommandText);
            Assert.Equal(2, provider.Parameters.Count);
        }

        [Theory]
        [InlineData(0, int.MaxValue - 1)]
        [InlineData(-5, int.MaxValue - 1)]
        [InlineData(30, 30)]
        public void ANonPositiveTimeoutMeansNoLimit(int given, int expected)
        {
            var provider = new RecordingCommand();
            // Zero and negative timeouts (0, -5) reach the provider as int.MaxValue - 1, while a
            // positive one such as 30 passes through unchanged.
            new SqlCommandWrapper(provider).CommandTimeout = given;
            Assert.Equal(expected, provider.CommandTimeout);
        }
    }
}
