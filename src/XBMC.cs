/*
 * Turns the add-in's movie, series, season and episode entities into XML nfo files and copies
 * local artwork and trailers next to the media. Each public save method maps fields onto a
 * serializable type and calls the private helpers to copy images, then writes the nfo with
 * XmlSerializer, overwriting any existing file. Most helpers pick their target folder the same
 * way: the parent when mediaLocation is an existing file, otherwise mediaLocation itself. Any URI
 * whose absolute form contains "http" is skipped, so only local files are copied. The
 * configuration loaded in the constructor is shared state, read when fan art and actor images are
 * saved.
 */
using System.AddIn;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using MetaVideoEditorEvolved.AddIn.AddInViews;
using MetaVideoEditorEvolved.AddIn.Entity;

namespace SaverXBMC
{
    /// <summary>
    /// Saver XBMC
    /// </summary>
    [AddIn("XBMC Saver", Version = "1.0.0.0", Description = "XBMC Saver", Publisher = "Sample Publisher")]
    public class XBMC : SaverView
    {
        #region Constants

        private const string MovieFileName = "movie.nfo";
        private const string MoviePosterFileName = "movie.tbn";
        private const string FanArtFileName = "fanart.jpg";
        private const string ExtraFanArtDirectory = "extrafanart";
        private const string SeriePoster = "folder.jpg";
        private const string SerieFileName = "tvshow.nfo";
        private const string EpisodePoster = "episode.tbn";
        private const string EpisodeFileName = "episode.nfo";
        /// <summary>
        /// The "$$" is replaced by the season number padded to two digits, so season 3 gives
        /// "season03.tbn" and season 12 gives "season12.tbn".
        /// </summary>
        private const string SeasonPoster = "season$$.tbn";
        private const string ActorFileName = "folder.jpg";
        private const string BannerFileName = "banner.jpg";

        #endregion

        /// <summary>
        /// Loaded once per instance, read by SaveBackdrops and SaveActor, and handed to the option
        /// dialog.
        /// </summary>
        private ConfigurationAddIn configurationAddIn;

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public XBMC()
        {
            // When nothing is loaded, defaults are built and written back so later instances load
            // them: an empty actor path, which turns off actor image copying in SaveActor, and
            // extra fan art on.
            configurationAddIn = ConfigurationManager.Deserialize();
            if (configurationAddIn == null)
            {
                configurationAddIn = new ConfigurationAddIn();
                configurationAddIn.ActorPathImagesByName = string.Empty;
                configurationAddIn.UseExtraFanArt = true;
                ConfigurationManager.Serialize(configurationAddIn);
            }
        }

        #region Implement SaverView class

        public override void SaveMovie(string mediaLocation, Movie movieMVEE)
        {
            var movieXBMC = new movie();

            movieXBMC.title = movieMVEE.Title;
            movieXBMC.originaltitle = movieMVEE.OriginalTitle;
            movieXBMC.sorttitle = movieMVEE.SortTitle;
            movieXBMC.country = movieMVEE.Countries.ToArray();
            movieXBMC.studio = movieMVEE.Studios.ToArray();
            movieXBMC.mpaa = movieMVEE.MPAARating;
            // Rating and year take the same round trip through a string; a value that does not
            // parse throws before any file is written.
            movieXBMC.rating = decimal.Parse(movieMVEE.Rating.ToString());
            // Parsing through a string throws when the duration is outside 0 to 65535, so such a
            // film fails before any file is written.
            movieXBMC.runtime = ushort.Parse(movieMVEE.Duration.ToString());
            movieXBMC.year = ushort.Parse(movieMVEE.Year.ToString());
            movieXBMC.plot = movieXBMC.outline = movieMVEE.Overview;
            // Cast members whose lowercased activity contains "act" become actors and those
            // containing "direct" become directors, so "Actor" and "Director" each land in one
            // list. ToArray runs SaveActor at once, copying each picture, and the thumb it stores
            // is always empty.
            movieXBMC.actor = movieMVEE.CastMembers.Where(actor => actor.Activity.ToLower().Contains("act")).Select(actor => new movieActor { name = actor.FullName, role = actor.Role, thumb = SaveActor(actor.Picture, actor.FullName) }).ToArray();
            movieXBMC.director = movieMVEE.CastMembers.Where(director => director.Activity.ToLower().Contains("direct")).Select(director => director.FullName).ToArray();
            
            // Artwork is copied before the nfo is written, so a failed copy throws and leaves no
            // new nfo file.
            SavePoster(movieMVEE.Posters, mediaLocation, MoviePosterFileName);
            SaveBackdrops(movieMVEE.Backdrops, mediaLocation);
            SaveTrailer(movieMVEE.Trailers, mediaLocation);

            // The nfo goes beside the media when mediaLocation is an existing file, otherwise
            // inside mediaLocation as a folder.
            using (var sw = new StreamWriter(Path.Combine(File.Exists(mediaLocation) ? Path.GetDirectoryName(mediaLocation) : mediaLocation, MovieFileName), false))
            {
                var xs = new XmlSerializer(typeof(movie));
                xs.Serialize(sw, movieXBMC);
            }
        }

        public override void SaveSerie(string mediaLocation, Serie serieMVEE)
        {
            var serieXBMC = new tvshow();

            serieXBMC.actor = serieMVEE.CastMembers.Where(actor => actor.Activity.ToLower().Contains("act")).Select(actor => new tvshowActor() { name = actor.FullName, role = actor.Role, thumb = SaveActor(actor.Picture, actor.FullName) }).ToArray();
            serieXBMC.director = serieMVEE.CastMembers.Where(director => director.Activity.ToLower().Contains("direct")).Select(director => director.FullName).ToArray();
            serieXBMC.genre = serieMVEE.Genres.ToArray();
            // Id is stored as text, and the year is assigned directly, without the parse the movie
            // path uses.
            serieXBMC.id = serieMVEE.Id.ToString();
            serieXBMC.plot = serieXBMC.outline = serieMVEE.Overview;
            serieXBMC.rating = decimal.Parse(serieMVEE.Rating.ToString());
            serieXBMC.runtime = serieMVEE.Duration.ToString();
            serieXBMC.studio = serieMVEE.Studios.ToArray();
            serieXBMC.title = serieMVEE.Name;
            serieXBMC.year = serieMVEE.Year;

            // Posters become folder.jpg and the first graphical becomes banner.jpg, both through
            // SavePoster.
            SavePoster(serieMVEE.Posters, mediaLocation, SeriePoster);
            SaveBackdrops(serieMVEE.Backdrops, mediaLocation);
            SavePoster(serieMVEE.Graphicals, mediaLocation, BannerFileName);

            // Unlike SaveMovie, the path is joined to mediaLocation directly, so mediaLocation
            // must be the series folder.
            using (var sw = new StreamWriter(Path.Combine(mediaLocation, SerieFileName), false))
            {
                var xs = new XmlSerializer(typeof(tvshow));
                xs.Serialize(sw, serieXBMC);
            }
        }

        public override void SaveSeason(string mediaLocation, Season seasonMVEE)
        {
            // Only the first season image is used, and it goes to the parent of mediaLocation:
            // ".../Show/Season 1" with season 1 gives ".../Show/season01.tbn".
            if (seasonMVEE.Images.Any())
            {
                var serieDirectory = new DirectoryInfo(mediaLocation);
                var posterImage = seasonMVEE.Images.First();
                if (!posterImage.AbsoluteUri.Contains("http"))
                {
                    File.Copy(posterImage.LocalPath, Path.Combine(serieDirectory.Parent.FullName, SeasonPoster.Replace("$$", seasonMVEE.Number.ToString().PadLeft(2, '0'))), true);
                }
            }
        }

        public override void SaveEpisode(string mediaLocation, Episode episodeMVEE)
        {
            var episodeXBMC = new episodedetails();
            // Guest stars carry only a name; no role or image is written for them.
            episodeXBMC.actor = episodeMVEE.GuestStars.Select(gs => new episodedetailsActor { name = gs }).ToArray();
            episodeXBMC.director = episodeMVEE.Directors.ToArray();
            // Episode and season numbers must lie between 0 and 65535, or parsing throws.
            episodeXBMC.episode = ushort.Parse(episodeMVEE.Number.ToString());
            episodeXBMC.plot = episodeMVEE.Overview;
            episodeXBMC.rating = decimal.Parse(episodeMVEE.Rating.ToString());
            episodeXBMC.season = ushort.Parse(episodeMVEE.SeasonNumber.ToString());
            episodeXBMC.title = episodeMVEE.Name;

            // The poster and the nfo file take the media file name with its extension removed, so
            // "ep01.avi" gives "ep01.tbn" and "ep01.nfo".
            SavePoster(episodeMVEE.Images, mediaLocation, Path.GetFileNameWithoutExtension(mediaLocation) + ".tbn");

            // Resolves the folder the same way the helpers do, so the nfo lands beside the poster.
            var directory = new DirectoryInfo(mediaLocation);
            if (File.Exists(mediaLocation))
            {
                directory = directory.Parent;
            }

            using (var sw = new StreamWriter(Path.Combine(directory.FullName, Path.GetFileNameWithoutExtension(mediaLocation) + ".nfo"), false))
            {
                var xs = new XmlSerializer(typeof(episodedetails));
                xs.Serialize(sw, episodeXBMC);
            }
        }

        /// <summary>
        /// Show this addIn configuration
        /// </summary>
        public override void ShowOption()
        {
            // The dialog receives the same configuration instance that the save methods read.
            var option = new Option(configurationAddIn);
            option.ShowDialog();
        }

        /// <summary>
        /// Says if this addIn has option
        /// </summary>
        /// <returns>True if can show option</returns>
        public override bool HasOption()
        {
            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies only the first URI under the given file name, overwriting; an empty list copies
        /// nothing.
        /// </summary>
        private void SavePoster(List<System.Uri> posters, string mediaLocation, string posterFileName)
        {
            if (posters.Any())
            {
                // An existing file means its parent folder; anything else is taken as the folder
                // itself.
                var directory = new DirectoryInfo(mediaLocation);

                if (File.Exists(mediaLocation))
                {
                    directory = directory.Parent;
                }

                var poster = posters.First();
                if (!poster.AbsoluteUri.Contains("http"))
                {
                    File.Copy(poster.LocalPath, Path.Combine(directory.FullName, posterFileName), true);
                }
            }
        }

        private void SaveBackdrops(List<System.Uri> backdrops, string mediaLocation)
        {
            if (backdrops.Any())
            {
                var directory = new DirectoryInfo(mediaLocation);

                if (File.Exists(mediaLocation))
                {
                    directory = directory.Parent;
                }

                // première image de fan art
                var firstBackdrop = backdrops.First();
                if (!firstBackdrop.AbsoluteUri.Contains("http"))
                {
                    File.Copy(firstBackdrop.LocalPath, Path.Combine(directory.FullName, FanArtFileName), true);
                }

                // extrafanart
                if (configurationAddIn.UseExtraFanArt)
                {
                    // on supprime le répertoire extra fanart
                    if (Directory.Exists(Path.Combine(directory.FullName, ExtraFanArtDirectory)))
                    {
                        Directory.Delete(Path.Combine(directory.FullName, ExtraFanArtDirectory), true);
                    }
                    // on crée le répertoire extrafanart
                    Directory.CreateDirectory(Path.Combine(directory.FullName, ExtraFanArtDirectory));

                    // Files are numbered by list index from 1, so three backdrops give fanart1.jpg
                    // and fanart2.jpg; a skipped remote backdrop leaves a gap in the numbers.
                    for (int i = 1; i < backdrops.Count; i++)
                    {
                        var elementbackdrops = backdrops[i];
                        if (!elementbackdrops.AbsoluteUri.Contains("http"))
                        {
                            File.Copy(elementbackdrops.LocalPath, Path.Combine(directory.FullName, ExtraFanArtDirectory, "fanart" + i + ".jpg"), true);
                        }
                    }
                }
            }
        }

        private void SaveTrailer(List<Trailer> trailers, string mediaLocation)
        {
            if (trailers.Any())
            {
                var directory = new DirectoryInfo(mediaLocation);

                if (File.Exists(mediaLocation))
                {
                    directory = directory.Parent;
                }

                // Only the first trailer is copied, and it keeps its own extension: "clip.mov"
                // becomes "movie-trailer.mov".
                var trailer = trailers.First();
                if (!trailer.DefaultPath.AbsoluteUri.Contains("http"))
                {
                    File.Copy(trailer.DefaultPath.LocalPath, Path.Combine(directory.FullName, "movie-trailer" + new FileInfo(trailer.DefaultPath.LocalPath).Extension), true);
                }
            }
            
        }


        /// <summary>
        /// Copies a local actor picture into the configured folder, with spaces in the name turned
        /// to underscores, so "First Last" gives "First_Last.tbn". Nothing is copied when the image
        /// is null or no folder is configured.
        /// </summary>
        private string SaveActor(System.Uri actorImage, string actorName)
        {
            if (actorImage != null && !string.IsNullOrEmpty(configurationAddIn.ActorPathImagesByName))
            {
                if (!actorImage.AbsoluteUri.Contains("http"))
                {
                    File.Copy(actorImage.LocalPath, Path.Combine(configurationAddIn.ActorPathImagesByName, actorName.Replace(' ', '_') + ".tbn"), true);
                }
            }
            // The returned thumb is always empty, so actor entries in the nfo never point at the
            // copied file.
            return string.Empty;
        }

        #endregion
    }
}
