using Xunit;

namespace Easy3D.Tests
{
    /// <summary>Against MWORDATA.MDB, built from src/MWORDATA.sql, as Main opens it.</summary>
    public class DBEngineTests
    {
        readonly DBEngine db = new DBEngine();

        string Family(string language, string code, params string[] parameters)
        {
            string[] p = new string[8];
            for (int i = 0; i < 8; i++)
                p[i] = i < parameters.Length ? parameters[i] : "#";
            return db.sGetIdFamFromCodArt(code, p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7], language);
        }

        [Fact]
        public void CodeIsFoundInTheTableOfTheLanguage()
        {
            Assert.Equal("1291", Family("it", "0951632050"));
            Assert.Equal("1491", Family("en", "0958000100"));
            Assert.Equal("", Family("it", "0958000100"));
            Assert.Equal("1101", Family("de", "0950322100"));
        }

        [Fact]
        public void ParameterCodesChooseAUniqueFamily()
        {
            // Leading zeros are ignored: "32" is stored as "032".
            Assert.Equal("1101", Family("it", "X", "32", "100"));
            Assert.Equal("1211", Family("it", "X", "32", "100", "A"));
            // The count of parameters in use stops at the first "#".
            Assert.Equal("1101", Family("it", "X", "32", "100", "#", "A"));
        }

        [Fact]
        public void AmbiguousOrUnknownParametersGiveNoFamily()
        {
            Assert.Equal("", Family("it", "X", "63", "50"));
            Assert.Equal("", Family("en", "X", "99"));
        }

        [Fact]
        public void FirstRowOfTheOrderedResultCounts()
        {
            // Item 1311's only row has the smallest code of all, so it comes first.
            Assert.Equal("1311", Family("it", "X", "8"));
        }
    }
}
