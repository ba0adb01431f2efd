/*
 * Checks that every ERROR_TYPE has non-empty text in languages 0 and 1 of Language.csv and that
 * the two differ.
 */
using System;
using LauncherBase;
using Xunit;

public class RegionManagerTests
{
    [Fact]
    public void ParseLanguageCSV_GivesEachLanguageItsOwnText()
    {
        foreach (ERROR_TYPE type in Enum.GetValues(typeof(ERROR_TYPE)))
        {
            // Parsing replaces localeData, so each language is read just before its lookup; a
            // missing key makes Find give null and the test fail.
            RegionManager.ParseLanguageCSV(0);
            string first = RegionManager.localeData.Find(d => d.Key == type.ToString()).StrUI;
            RegionManager.ParseLanguageCSV(1);
            string second = RegionManager.localeData.Find(d => d.Key == type.ToString()).StrUI;

            Assert.False(string.IsNullOrEmpty(first));
            Assert.False(string.IsNullOrEmpty(second));
            Assert.NotEqual(first, second);
        }
    }
}
