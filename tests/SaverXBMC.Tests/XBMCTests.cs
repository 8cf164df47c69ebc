/*
 * Tests the add-in end to end on real files: each test builds an item whose pictures are small
 * files in a temporary folder, saves it through a new XBMC, then reads back the written nfo and
 * copies. Picture files contain their own names, so reading a copy shows which source it came
 * from, and Nfo flattens an nfo into one comparable line. The constructor and Dispose delete the
 * saved settings file, so each test starts from the defaults a new XBMC writes unless it saves
 * settings itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MetaVideoEditorEvolved.AddIn.Entity;
using Xunit;

namespace SaverXBMC.Tests
{
    /// <summary>
    /// Saving and options of the add-in through new XBMC(), in one class so that the saved settings are never written in parallel
    /// </summary>
    public class XBMCTests : IDisposable
    {
        private static readonly string SettingsFile = Path.Combine(Path.GetDirectoryName(typeof(XBMC).Assembly.Location), "ConfigurationAddIn.xml");
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public XBMCTests()
        {
            File.Delete(SettingsFile);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
            File.Delete(SettingsFile);
        }

        #region Helpers

        /// <summary>
        /// Writes a file whose text is its own name, e.g. "b1.jpg", and returns its file URI, so
        /// Read on a copy names its source.
        /// </summary>
        private Uri Picture(string name)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, name);
            return new Uri(path);
        }

        private string Read(params string[] path)
        {
            return File.ReadAllText(Path.Combine(folder, Path.Combine(path)));
        }

        /// <summary>
        /// Root name, then each leaf element as name=value in document order, with its parent below the root
        /// </summary>
        private string Nfo(string fileName)
        {
            // Example: <movie><title>Up</title><actor><name>Ed</name><thumb/></actor></movie>
            // gives "movie:title=Up|actor.name=Ed|actor.thumb="; an empty element shows as name=
            // and a missing one not at all.
            var root = XDocument.Load(Path.Combine(folder, fileName)).Root;
            return root.Name + ":" + string.Join("|", root.Descendants().Where(e => !e.HasElements).Select(e => (e.Parent == root ? "" : e.Parent.Name + ".") + e.Name + "=" + e.Value));
        }

        /// <summary>
        /// One actor with a picture and two backdrops, enough to show whether actor thumbs and
        /// extra fan art are written.
        /// </summary>
        private Movie MovieWithArt()
        {
            var movie = new Movie();
            movie.CastMembers.Add(new Person { FullName = "Ed Asner", Role = "Carl", Activity = "Actor", Picture = Picture("ed.jpg") });
            movie.Backdrops.AddRange(new[] { Picture("b0.jpg"), Picture("b1.jpg") });
            return movie;
        }

        #endregion

        #region Saving and options

        [Fact]
        public void SaveMovieWritesNfoAndArtBesideTheMediaFile()
        {
            var movie = MovieWithArt();
            movie.Title = movie.SortTitle = "Up";
            movie.OriginalTitle = "Up!";
            movie.MPAARating = "PG";
            movie.Overview = "Balloons";
            movie.Rating = 8.5;
            movie.Duration = 96;
            movie.Year = 2009;
            movie.Countries.Add("USA");
            movie.Studios.AddRange(new[] { "Pixar", "Disney" });
            // A person whose Activity is Director is expected as a director element, not as an
            // actor.
            movie.CastMembers.Add(new Person { FullName = "Pete Docter", Activity = "Director" });
            movie.Posters.AddRange(new[] { Picture("p0.jpg"), Picture("p1.jpg") });
            movie.Trailers.Add(new Trailer { DefaultPath = Picture("t.mov") });

            new XBMC().SaveMovie(Picture("up.avi").LocalPath, movie);

            // Plot and outline both come from Overview, and actor.thumb is expected empty since no
            // actor pictures folder is set.
            Assert.Equal("movie:title=Up|originaltitle=Up!|sorttitle=Up|country=USA|studio=Pixar|studio=Disney|mpaa=PG|rating=8.5|runtime=96|year=2009|plot=Balloons|outline=Balloons|actor.name=Ed Asner|actor.role=Carl|actor.thumb=|director=Pete Docter", Nfo("movie.nfo"));
            // Only the first poster becomes movie.tbn; the first backdrop becomes fanart.jpg and
            // the second extrafanart/fanart1.jpg.
            Assert.Equal("p0.jpg", Read("movie.tbn"));
            Assert.Equal("b0.jpg", Read("fanart.jpg"));
            Assert.Equal("b1.jpg", Read("extrafanart", "fanart1.jpg"));
            Assert.Equal("t.mov", Read("movie-trailer.mov"));
        }

        [Fact]
        public void SaveSerieWritesTvshowNfoAndArt()
        {
            var serie = new Serie { Id = "42", Name = "Lost", Overview = "Island", Rating = 9, Duration = 45, Year = 2004 };
            serie.Genres.Add("Drama");
            serie.Studios.Add("ABC");
            // Activity "Actor, Director" makes this one person both an actor and a director in the
            // expected nfo.
            serie.CastMembers.Add(new Person { FullName = "J Abrams", Role = "", Activity = "Actor, Director" });
            serie.Posters.Add(Picture("poster.png"));
            serie.Backdrops.AddRange(new[] { Picture("b0.jpg"), Picture("b1.jpg") });
            serie.Graphicals.Add(Picture("banner.png"));

            new XBMC().SaveSerie(folder, serie);

            Assert.Equal("tvshow:actor.name=J Abrams|actor.role=|actor.thumb=|director=J Abrams|genre=Drama|id=42|plot=Island|outline=Island|rating=9|runtime=45|studio=ABC|title=Lost|year=2004", Nfo("tvshow.nfo"));
            Assert.Equal("poster.png", Read("folder.jpg"));
            Assert.Equal("banner.png", Read("banner.jpg"));
            Assert.Equal("b0.jpg", Read("fanart.jpg"));
            Assert.Equal("b1.jpg", Read("extrafanart", "fanart1.jpg"));
        }

        [Fact]
        public void SaveSeasonCopiesFirstImageIntoTheSeriesFolder()
        {
            var season = new Season { Number = 3 };
            season.Images.AddRange(new[] { Picture("s0.jpg"), Picture("s1.jpg") });

            // The location is the season's own folder, yet season03.tbn is expected in its parent,
            // the series folder, with the number padded to two digits.
            new XBMC().SaveSeason(Directory.CreateDirectory(Path.Combine(folder, "Season 3")).FullName, season);

            Assert.Equal("s0.jpg", Read("season03.tbn"));
        }

        [Fact]
        public void SaveEpisodeWritesNfoAndTbnNamedAfterTheMediaFile()
        {
            var episode = new Episode { Name = "Pilot", Overview = "Crash", Number = 5, SeasonNumber = 2, Rating = 7.5 };
            episode.GuestStars.Add("Guest");
            episode.Directors.Add("Boss");
            episode.Images.Add(Picture("e.jpg"));

            new XBMC().SaveEpisode(Picture("ep01.avi").LocalPath, episode);

            Assert.Equal("episodedetails:actor.name=Guest|director=Boss|episode=5|plot=Crash|rating=7.5|season=2|title=Pilot", Nfo("ep01.nfo"));
            Assert.Equal("e.jpg", Read("ep01.tbn"));
        }

        [Fact]
        public void NewXBMCWritesDefaultSettingsAndKeepsSavedOnes()
        {
            // With no settings file, a new XBMC is expected to write one with an empty actor
            // folder and extra fan art on.
            new XBMC();
            var saved = ConfigurationManager.Deserialize();
            Assert.Equal(string.Empty, saved.ActorPathImagesByName);
            Assert.True(saved.UseExtraFanArt);

            // Settings saved beforehand must survive the next new XBMC.
            ConfigurationManager.Serialize(new ConfigurationAddIn { ActorPathImagesByName = folder });
            new XBMC();
            Assert.Equal(folder, ConfigurationManager.Deserialize().ActorPathImagesByName);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShowOptionSavesTheSettingsOnOkOnly(bool ok)
        {
            var xbmc = new XBMC();
            // A WinForms Timer ticks on the UI thread only while a message loop runs, so this
            // handler acts once ShowOption's dialog is pumping; it stops itself first so it clicks
            // only once.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                var option = Application.OpenForms.OfType<Option>().Single();
                option.Controls.OfType<TextBox>().Single().Text = folder;
                option.Controls.OfType<CheckBox>().Single().Checked = false;
                (ok ? option.AcceptButton : option.CancelButton).PerformClick();
            };
            timer.Start();

            Assert.True(xbmc.HasOption());
            xbmc.ShowOption();
            // Saving afterwards shows whether the dialog's choices reached the add-in.
            xbmc.SaveMovie(folder, MovieWithArt());

            Assert.Equal(ok ? folder : string.Empty, ConfigurationManager.Deserialize().ActorPathImagesByName);
            // With OK the actor folder is the temp folder, so Ed Asner's picture is expected as
            // Ed_Asner.tbn. OK also unchecked extra fan art, so the extrafanart folder appears
            // only after Cancel.
            Assert.Equal(ok, File.Exists(Path.Combine(folder, "Ed_Asner.tbn")));
            Assert.Equal(!ok, Directory.Exists(Path.Combine(folder, "extrafanart")));
        }

        #endregion

        #region Pictures, file names and numbers

        [Fact]
        public void RemotePicturesAreNotCopied()
        {
            var remote = new Uri("http://localhost/remote.jpg");
            var movie = new Movie();
            movie.Posters.Add(remote);
            movie.Backdrops.AddRange(new[] { remote, remote });
            movie.Trailers.Add(new Trailer { DefaultPath = remote });

            new XBMC().SaveMovie(folder, movie);

            // Only local file URIs are expected to be copied, so remote ones leave the nfo alone
            // in the folder.
            Assert.Equal(new[] { "movie.nfo" }, Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }

        [Fact]
        public void ExtraFanArtOffMakesNoExtraFanArtFolder()
        {
            // Settings saved before new XBMC turn extra fan art off, while fanart.jpg is still
            // expected.
            ConfigurationManager.Serialize(new ConfigurationAddIn { ActorPathImagesByName = string.Empty, UseExtraFanArt = false });

            new XBMC().SaveMovie(folder, MovieWithArt());

            Assert.Equal("b0.jpg", Read("fanart.jpg"));
            Assert.False(Directory.Exists(Path.Combine(folder, "extrafanart")));
        }

        /// <summary>
        /// "a.avi.b.avi" loses only its last extension, and a folder named Pilot gets Pilot.nfo and
        /// Pilot.tbn inside it.
        /// </summary>
        [Theory]
        [InlineData("a.avi.b.avi", "a.avi.b")]
        [InlineData("Pilot", "Pilot/Pilot")]
        public void SaveEpisodeNamesItsFilesAfterTheMediaFileOrFolder(string media, string saved)
        {
            var episode = new Episode();
            episode.Images.Add(Picture("e.jpg"));

            new XBMC().SaveEpisode(media.EndsWith(".avi") ? Picture(media).LocalPath : Directory.CreateDirectory(Path.Combine(folder, media)).FullName, episode);

            Assert.StartsWith("episodedetails:", Nfo(saved + ".nfo"));
            Assert.Equal("e.jpg", Read(saved + ".tbn"));
        }

        [Fact]
        public void NumbersOver255AreSaved()
        {
            var xbmc = new XBMC();
            xbmc.SaveMovie(folder, new Movie { Duration = 271 });
            xbmc.SaveEpisode(Picture("ep.avi").LocalPath, new Episode { Number = 300, SeasonNumber = 2010 });

            Assert.Contains("|runtime=271|", Nfo("movie.nfo"));
            // 300 and 2010 exceed the byte range but fit a ushort. Unset strings and empty lists
            // leave no element, while rating is written as 0.
            Assert.Equal("episodedetails:episode=300|rating=0|season=2010", Nfo("ep.nfo"));
        }

        #endregion
    }
}
