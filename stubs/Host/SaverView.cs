// Stand-in for the host's add-in view, which the host calls the add-in through.
using MetaVideoEditorEvolved.AddIn.Entity;

namespace MetaVideoEditorEvolved.AddIn.AddInViews
{
    /// <summary>
    /// Add-in view of a saver
    /// </summary>
    public abstract class SaverView
    {
        public abstract void SaveMovie(string mediaLocation, Movie movie);

        public abstract void SaveSerie(string mediaLocation, Serie serie);

        public abstract void SaveSeason(string mediaLocation, Season season);

        public abstract void SaveEpisode(string mediaLocation, Episode episode);

        public abstract void ShowOption();

        public abstract bool HasOption();
    }
}
