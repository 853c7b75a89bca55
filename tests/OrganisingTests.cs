/*
 * Tests the organising services against real data: keyword lists, country and domain lookups,
 * saved layouts, folder moves and copies, folder path helpers, favourite folders, private-vault
 * search, advanced search and the refactoring list. Most tests start from LocalEngine, which
 * builds an XML-backed data source in the test folder and makes it the app's current engine. The
 * Tree stub stands in for the main window, so code that reads the current selection sees the
 * chosen entries. Paths reduces an engine to sorted "folder" or "folder:name" strings, and the
 * assertions compare those strings.
 */
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Forms;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;
using Daldevel.RemoteDesktopManager.UI;

namespace Daldevel.Tests
{
    // Templates, folders and organising entries.
    [Collection("App state")]
    public class OrganisingTests : DataFolderTests
    {
        /// <summary>
        /// Keywords are read from every entry, and the keywords in the current string come back
        /// checked.
        /// </summary>
        [Fact]
        public void KeywordsOfTheEntriesAreListedWithTheCurrentOnesChecked()
        {
            var entries = new[] { new Connection(), new Connection() };
            // A quoted phrase stays one keyword, so this entry gives "web" and "front end".
            entries[0].MetaInformation.Keywords = "web \"front end\"";
            // "Web" differs from the first entry's "web" only by case, and the expected list holds
            // one "web", so keywords merge regardless of case.
            entries[1].MetaInformation.Keywords = "db Web";

            // The first argument is the current keyword string, so only "db" is checked.
            var keywords = new KeywordsService().GetKeywords("db", entries);

            // The result is sorted by name, which puts db, then front end, then web.
            Assert.Equal(new[] { "db", "front end", "web" }, keywords.Select(k => k.Name));
            Assert.Equal(new[] { true, false, false }, keywords.Select(k => k.IsChecked));
            // With only a keyword string, leading and doubled spaces are skipped and the repeated
            // "c" is listed once.
            Assert.Equal(new[] { "a b", "c" }, new KeywordsService().GetKeywords(" \"a b\"  c c").Select(k => k.Name));
        }

        [Fact]
        public void CountriesAndDomainsAreLookedUp()
        {
            var countries = new CountryService();
            // Lookups ignore case both ways: the code "ca" finds the name, and the name "france"
            // finds the code FR.
            Assert.Equal("Canada", countries.GetCountryName("ca"));
            Assert.Equal("FR", countries.GetCountryCode("france"));
            // An unknown name gives an empty code, not null.
            Assert.Equal(string.Empty, countries.GetCountryCode("Atlantis"));

            var domains = new DomainService();
            Assert.True(domains.SplitDomainAndUserName(@"CORP\alice", out var user, out var domain));
            Assert.Equal(("alice", "CORP"), (user, domain));
            // In the user@domain form, GetDomain keeps the part after @, and TrimDomain keeps the
            // part before it.
            Assert.Equal("corp.test", domains.GetDomain("bob@corp.test"));
            Assert.Equal("bob", domains.TrimDomain("bob@corp.test"));
            Assert.False(domains.ContainsDomain("carol"));
            // EnsureDomain adds a DOMAIN\ prefix only to a bare name; a name that already has a
            // domain is returned unchanged.
            Assert.Equal(@"CORP\carol", domains.EnsureDomain("carol", "CORP"));
            Assert.Equal("bob@corp.test", domains.EnsureDomain("bob@corp.test", "CORP"));
            // With an empty first argument, the full name falls back to the user part of the
            // second one, without its host prefix.
            Assert.Equal("root", domains.GetUserFullName("", @"HOST\root"));
        }

        [Fact]
        public void LayoutsAreSavedAndLoaded()
        {
            // Before any save, loading gives null.
            Assert.Null(LayoutManager.LoadLayout<string[]>());

            LayoutManager.SaveLayout(new[] { "tree", "dashboard" });

            // The saved array comes back with the same items in the same order.
            Assert.Equal(new[] { "tree", "dashboard" }, LayoutManager.LoadLayout<string[]>());
            // Overwriting the layout file with an unclosed XML element makes loading return null
            // instead of throwing.
            File.WriteAllText(FileManager.CurrentOptionLayoutFileName, "<ArrayOfString>");
            Assert.Null(LayoutManager.LoadLayout<string[]>());
        }
    
        // A local data source with the folders A, A\B and C, and web01 in A\B.
        private static RemoteDesktopManager.Engine.ConnectionEngine LocalEngine(string folder)
        {
            // The data source stores Connections.xml in the given folder and gets a back reference
            // to the engine it serves.
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") } };
            engine.DataSource.Engine = engine;
            // The engine becomes the app-wide current one, and the prompt answer and main window
            // are cleared, so no earlier test's settings leak in.
            EngineCurrencyManager.CurrentEngine = engine;
            (UIService.PromptAnswer, UIService.FrmMain) = (null, null);
            // Parents are saved before children, and each folder is stored as a group entry.
            foreach (var group in new[] { "A", @"A\B", "C" })
            {
                engine.SaveConnection(ConnectionManager.CreateGroupConnection(engine, group), true);
            }

            // The entry is saved last, which is why tests fetch it with Connections.Last().
            engine.SaveConnection(new Connection { Name = "web01", Group = @"A\B", ConnectionType = ConnectionType.RDP }, true);
            return engine;
        }

        // The window's entry tree with the entries selected in it, each under its folder's node.
        private class Tree(params Connection[] selected) : IFrmMain, ITreeConnectionSource
        {
            public Connection[] CurrentConnections => selected;
            /// <summary>
            /// Each selected entry is wrapped in a node whose parent node has the entry's folder
            /// path as its tag, matching how the tree places entries under folder nodes.
            /// </summary>
            public IEnumerable<ITreeListNode> CurrentSelectedNodes => selected.Select(c => new Node(c, new Node(c.Group, null)));
            /// <summary>
            /// Every tree source the code may ask for resolves to this same stub.
            /// </summary>
            public ITreeConnectionSource CurrentAllConnectionTree => this;
            public ITreeConnectionSource PersonalConnectionSource => this;
            public ITreeConnectionSource GlobalConnectionSource => this;
        }

        /// <summary>
        /// A minimal tree node: its tag is either an entry or a folder path string.
        /// </summary>
        private record Node(object Tag, ITreeListNode ParentNode) : ITreeListNode;

        /// <summary>
        /// Sorting makes the comparisons independent of the order in which entries are stored.
        /// </summary>
        private static string[] Paths(RemoteDesktopManager.ConnectionEngine engine) => engine.Connections.Select(c => c.ConnectionType == ConnectionType.Group ? c.Group : c.Group + ":" + c.Name).Order().ToArray();

        [Fact]
        public void AFolderIsMovedWithItsEntriesAndSaved()
        {
            var engine = LocalEngine(folder);
            var web01 = engine.Connections.Last();

            // The folder A\B is moved into C with no single entries selected.
            GroupConnectionManager.MoveConnections(engine.DataSource, null, "C", [], [@"A\B"]);

            // The folder becomes C\B and takes its entry along; A\B no longer exists.
            Assert.Equal(new[] { "A", "C", @"C\B", @"C\B:web01" }, Paths(engine));
            // A move keeps the entry's ID.
            Assert.Equal(web01.ID, engine.Connections.Single(c => c.Name == "web01").ID);
            // Passing true also lists subfolder contents, so both the folder C\B and its entry are
            // returned.
            Assert.Equal(new[] { @"C\B", "web01" }, new GroupConnectionService().GetConnectionsInGroup(engine, "C", true).Select(c => c.Name == "B" ? c.Group : c.Name).Order());
            // Reloading the XML file gives four entries, which shows the move was written to disk.
            Assert.Equal(4, ((XmlConnectionDataSource)engine.DataSource).LoadConnections().Length);
        }

        [Fact]
        public void CopiedEntriesAreNewOnesAndKeepANameOfTheirOwn()
        {
            var engine = LocalEngine(folder);
            var web01 = engine.Connections.Last();
            // The stub main window reports the entry as selected.
            UIService.FrmMain = new Tree(web01);

            GroupConnectionManager.MoveConnections(engine.DataSource, null, "C", [web01], [], copy: true);
            // The second copy would clash with the existing C:web01, so it is renamed with a "
            // (Copy)" suffix.
            GroupConnectionManager.MoveConnections(engine.DataSource, null, "C", [web01], [], copy: true);

            Assert.Equal(new[] { "A", @"A\B", @"A\B:web01", "C", "C:web01", "C:web01 (Copy)" }, Paths(engine));
            // Six distinct IDs show that each copy is a new entry.
            Assert.Equal(6, engine.Connections.Select(c => c.ID).Distinct().Count());
        }

        [Fact]
        public void AParentFolderIsNotMovedIntoItsChild()
        {
            var engine = LocalEngine(folder);
            var before = Paths(engine);

            // Moving A into its own child A\B is refused and changes nothing.
            GroupConnectionManager.MoveConnections(engine.DataSource, null, @"A\B", [], ["A"]);
            Assert.Equal(before, Paths(engine));

            // Even when a single entry is also moved and the prompt is answered Cancel, the move
            // into the child still changes nothing.
            UIService.PromptAnswer = DialogResult.Cancel;
            GroupConnectionManager.MoveConnections(engine.DataSource, null, @"A\B", [engine.Connections.Last()], ["A"]);
            Assert.Equal(before, Paths(engine));
        }

        [Fact]
        public void MergingIntoAFolderOfTheSameNameAsksFirst()
        {
            var engine = LocalEngine(folder);
            // C\B is created first, so moving A\B into C meets a folder of the same name.
            engine.SaveConnection(ConnectionManager.CreateGroupConnection(engine, @"C\B"), true);
            var before = Paths(engine);

            // Answering No to the merge prompt leaves every path as it was.
            UIService.PromptAnswer = DialogResult.No;
            GroupConnectionManager.MoveConnections(engine.DataSource, null, "C", [], [@"A\B"]);
            Assert.Equal(before, Paths(engine));

            // Answering Yes merges: the entry lands in the existing C\B, A\B is gone, and only one
            // C\B remains.
            UIService.PromptAnswer = DialogResult.Yes;
            GroupConnectionManager.MoveConnections(engine.DataSource, null, "C", [], [@"A\B"]);
            Assert.Equal(new[] { "A", "C", @"C\B", @"C\B:web01" }, Paths(engine));
        }

        [Fact]
        public void FolderPathsAreSplitAndJoined()
        {
            var engine = LocalEngine(folder);
            var service = new GroupConnectionService();

            // A trailing separator does not produce an empty last part.
            Assert.Equal(new[] { "A", "B", "C" }, service.SplitGroup(@"A\B\C\"));
            // One entry per level, each holding the cumulative path.
            Assert.Equal(new[] { "A", @"A\B", @"A\B\C" }, service.SplitInGroupConnections(engine, @"A\B\C", false).Select(c => c.Group));
            // A\B\C has no stored folder entry, so its level comes back as a virtual group.
            Assert.Equal(ConnectionType.VirtualGroup, service.SplitInGroupConnections(engine, @"A\B\C", false)[2].ConnectionType);
            // With true, the virtual level is dropped, which leaves the two stored folders.
            Assert.Equal(2, service.SplitInGroupConnections(engine, @"A\B\C", true).Length);
            Assert.Equal(@"A\B", GroupConnectionManager.ConcatGroups("A", "B"));
            // The trailing separator is ignored, and then the last level is removed.
            Assert.Equal("A", GroupConnectionManager.TrimLastGroup(@"A\B\"));
            Assert.Equal(@"A\B", service.GetGroupName(engine, engine.Connections.Last()));
            // Connections[0] is folder A, the first one saved, and the entry in A\B counts as
            // inside it, so membership includes subfolders.
            Assert.True(service.IsInGroup(engine, engine.Connections[0].ID, engine.Connections.Last()));
            Assert.Equal(new[] { "A", "C", @"A\B" }, service.GetConnectionGroupList(engine, engine.Connections.ToArray()).Select(c => c.Group));
        }

        [Fact]
        public void FoldersSortNumbersByValue()
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine();
            // Only entries are added, with no folder entries, so the group list is built from the
            // entries' folder paths.
            engine.Connections.AddRange(new[] { "Site 10", "Site 9", "site 1", "Site 10b" }.Select(g => new Connection { Name = "x", Group = g, ConnectionType = ConnectionType.RDP }));

            var groups = new GroupConnectionService().GetConnectionGroupList(engine, engine.Connections.ToArray()).Select(c => c.Group);

            // Numbers in names compare by value: 9 comes before 10, and "Site 10" comes before
            // "Site 10b".
            Assert.Equal(new[] { "site 1", "Site 9", "Site 10", "Site 10b" }, groups);
        }
    
        [Fact]
        public void FavouriteFoldersHoldEntriesAndAreSaved()
        {
            var engine = LocalEngine(folder);
            var web01 = engine.Connections.Last();
            var favorites = new FavoriteCustomFolderManager();

            favorites.AddFolder(engine, "A", "Daily");
            // A second folder that differs only by case is not added, as the Single call below
            // confirms.
            favorites.AddFolder(engine, "A", "daily");
            // The entry's ID goes straight into the folder's ID list, without any save call.
            favorites.Folders.Single().IDs.Add(web01.IDString);
            favorites.AddFolder(engine, "", "Weekly");

            Assert.Equal("Daily", favorites.Find(web01).Name);
            Assert.Null(favorites.Find(engine.Connections[0]));
            // The file holds the entry's ID, so the save made by the later AddFolder call included
            // it.
            Assert.Contains(web01.IDString, File.ReadAllText(FileManager.GetCurrentFavoriteFolderListFileName(engine.DataSource)));
            // Deleting matches the name regardless of case; a second delete finds nothing and
            // returns false.
            Assert.True(favorites.DeleteFolder(engine, "DAILY"));
            Assert.False(favorites.DeleteFolder(engine, "Daily"));
            Assert.Equal(new[] { "Weekly" }, favorites.Folders.Select(f => f.Name));
        }

        [Fact]
        public void PrivateEntriesAreFoundByName()
        {
            var engine = LocalEngine(folder);
            // A second local data source, in a subfolder, acts as the private vault; LocalEngine
            // makes it current, so the next line restores the main engine.
            var vault = LocalEngine(Directory.CreateDirectory(Path.Combine(folder, "private")).FullName);
            EngineCurrencyManager.CurrentEngine = engine;
            engine.UserEngine = vault;
            var service = new Daldevel.RemoteDesktopManager.Services.PrivateConnectionService();

            // With a null engine, the search still finds the vault's entry; the * wildcard and the
            // name's case do not stop the match.
            var found = service.FindConnectionIDByName(null, new PrivateVaultSearchParameter { SearchString = "WEB*" });
            // Limited to folder entries, the search finds nothing.
            var none = service.FindConnectionIDByName(engine, new PrivateVaultSearchParameter { SearchString = "web?", ConnectionTypes = [ConnectionType.Group] });

            Assert.Equal(new[] { vault.Connections.Last().IDString }, found.ConnectionIDs);
            Assert.Empty(none.ConnectionIDs);
            Assert.Same(vault, service.Engine);
            Assert.False(service.IsCurrent);
            // Refresh reloads the vault from its file, so all four saved entries come back after
            // the list is cleared.
            vault.Connections.Clear();
            service.Refresh(engine);
            Assert.Equal(4, vault.Connections.Count);
            // With a single candidate, that ID is returned directly.
            Assert.Equal(found.ConnectionIDs[0], service.SelectConnectionFromList(engine, found.ConnectionIDs));
        }
    
        [Fact]
        public void AdvancedSearchFindsEntriesAndImportsSavedSearches()
        {
            var engine = LocalEngine(folder);
            engine.SaveConnection(new Connection { Name = "db01", Group = "C", ConnectionType = ConnectionType.RDP, Host = "db01.corp.test" }, false);
            var service = new AdvancedSearchService();
            // The value "rdp" matches the type RDP, so this comparison ignores case.
            var search = new SearchItemParameters { Name = "Servers", Items = [new SearchItem { Field = "ConnectionType", Operator = SearchItemOperator.Equals, Value = "rdp" }] };

            // Results follow the order in which entries were saved.
            Assert.Equal(new[] { "web01", "db01" }, service.Search(engine, search).Select(c => c.Name));
            // "CORP" matches the host db01.corp.test, and by default every criterion must hold, so
            // only db01 remains.
            search.Items.Add(new SearchItem { Field = "Host", Value = "CORP" });
            Assert.Equal(new[] { "db01" }, service.Search(engine, search).Select(c => c.Name));
            search.MatchAny = true;
            search.Items[1] = new SearchItem { Field = "GroupDetails.GroupType", Operator = SearchItemOperator.DoesNotContain, Value = "x" };
            // With MatchAny, one criterion is enough, and all five entries match.
            Assert.Equal(5, service.Search(engine, search).Length);

            SerializationManager.SaveObjectToFile(Path.Combine(folder, "searches.xml"), new[] { search });
            service.ImportSearchParameters(engine, Path.Combine(folder, "searches.xml"));
            // Importing the same file twice still leaves a single saved search.
            service.ImportSearchParameters(engine, Path.Combine(folder, "searches.xml"));
            service.EditSavedSearch(OptionManager.Options.SavedSearchItemParameters[0], new SearchItemParameters(), "", "");
            // Reloading the options from disk shows that the edit was persisted.
            OptionManager.LoadOptions();
            Assert.Equal("Servers", OptionManager.Options.SavedSearchItemParameters.Single().Name);
            // The edited search keeps its name but has no criteria, and it finds nothing.
            Assert.Empty(service.Search(engine, OptionManager.Options.SavedSearchItemParameters[0]));
        }
    
        [Fact]
        public void TheRefactoringsAreListedForAnEngine()
        {
            var engine = LocalEngine(folder);

            var actions = RefactoringManager.Actions(engine);

            // Eight actions are listed, the last one converts with a template, and each one is
            // bound to the given engine.
            Assert.Equal(8, actions.Length);
            Assert.IsType<ConvertWithTemplateRefactoring>(actions.Last());
            Assert.All(actions, a => Assert.Same(engine, a.Engine));
        }
    }
}
