using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.Tests
{
    // [G] templates, folders and organising entries.
    [Collection("App state")]
    public class OrganisingTests : DataFolderTests
    {
        [Fact]
        public void KeywordsOfTheEntriesAreListedWithTheCurrentOnesChecked()
        {
            var entries = new[] { new Connection(), new Connection() };
            entries[0].MetaInformation.Keywords = "web \"front end\"";
            entries[1].MetaInformation.Keywords = "db Web";

            var keywords = new KeywordsService().GetKeywords("db", entries);

            Assert.Equal(new[] { "db", "front end", "web" }, keywords.Select(k => k.Name));
            Assert.Equal(new[] { true, false, false }, keywords.Select(k => k.IsChecked));
            Assert.Equal(new[] { "a b", "c" }, new KeywordsService().GetKeywords(" \"a b\"  c c").Select(k => k.Name));
        }

        [Fact]
        public void CountriesAndDomainsAreLookedUp()
        {
            var countries = new CountryService();
            Assert.Equal("Canada", countries.GetCountryName("ca"));
            Assert.Equal("FR", countries.GetCountryCode("france"));
            Assert.Equal(string.Empty, countries.GetCountryCode("Atlantis"));

            var domains = new DomainService();
            Assert.True(domains.SplitDomainAndUserName(@"CORP\alice", out var user, out var domain));
            Assert.Equal(("alice", "CORP"), (user, domain));
            Assert.Equal("corp.test", domains.GetDomain("bob@corp.test"));
            Assert.Equal("bob", domains.TrimDomain("bob@corp.test"));
            Assert.False(domains.ContainsDomain("carol"));
            Assert.Equal(@"CORP\carol", domains.EnsureDomain("carol", "CORP"));
            Assert.Equal("bob@corp.test", domains.EnsureDomain("bob@corp.test", "CORP"));
            Assert.Equal("root", domains.GetUserFullName("", @"HOST\root"));
        }

        [Fact]
        public void LayoutsAreSavedAndLoaded()
        {
            Assert.Null(LayoutManager.LoadLayout<string[]>());

            LayoutManager.SaveLayout(new[] { "tree", "dashboard" });

            Assert.Equal(new[] { "tree", "dashboard" }, LayoutManager.LoadLayout<string[]>());
            File.WriteAllText(FileManager.CurrentOptionLayoutFileName, "<ArrayOfString>");
            Assert.Null(LayoutManager.LoadLayout<string[]>());
        }
    }
}
