/*
 * Runs the add-in outside its host. The first argument picks one of four save methods or the
 * options dialog. Each later Name=value argument sets a property of the item handed over, with
 * Parse turning the text into the property's type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MetaVideoEditorEvolved.AddIn.Entity;
using SaverXBMC;

namespace SaverHost
{
    /// <summary>
    /// Does the host's part: creates the add-in, then hands it one item or opens its options.
    /// Usage: SaverHost options | SaverHost movie|serie|season|episode mediaLocation [Name=value ...]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var xbmc = new XBMC();
            // An unknown command matches no case and does nothing; every save command needs
            // args[1] as the media location.
            switch (args[0])
            {
                case "options":
                    if (xbmc.HasOption())
                    {
                        xbmc.ShowOption();
                    }
                    break;
                case "movie":
                    xbmc.SaveMovie(args[1], Fill(new Movie(), args));
                    break;
                case "serie":
                    xbmc.SaveSerie(args[1], Fill(new Serie(), args));
                    break;
                case "season":
                    xbmc.SaveSeason(args[1], Fill(new Season(), args));
                    break;
                case "episode":
                    xbmc.SaveEpisode(args[1], Fill(new Episode(), args));
                    break;
            }
        }

        /// <summary>
        /// Sets each Name=value given after the media location
        /// </summary>
        private static T Fill<T>(T item, string[] args)
        {
            // The split limit of 2 keeps any later '=' in the value, so Overview=a=b sets "a=b";
            // each name must be a public property of T.
            foreach (var pair in args.Skip(2).Select(arg => arg.Split(new[] { '=' }, 2)))
            {
                var property = typeof(T).GetProperty(pair[0]);
                property.SetValue(item, Parse(property.PropertyType, pair[1]));
            }
            return item;
        }

        private static object Parse(Type type, string value)
        {
            var items = value.Split(',');
            if (type == typeof(List<string>))
            {
                return items.ToList();
            }
            if (type == typeof(List<Uri>))
            {
                return items.Select(FileUri).ToList();
            }
            if (type == typeof(List<Trailer>))
            {
                return items.Select(path => new Trailer { DefaultPath = FileUri(path) }).ToList();
            }
            // Example: "Ed Asner:Carl:Actor:C:\ed.jpg" keeps the drive colon in the fourth part
            // because of the split limit; people are separated by commas, and each needs at least
            // three parts.
            if (type == typeof(List<Person>))
            {
                // FullName:Role:Activity[:picture path]
                return items.Select(member => member.Split(new[] { ':' }, 4)).Select(parts => new Person { FullName = parts[0], Role = parts[1], Activity = parts[2], Picture = parts.Length > 3 ? FileUri(parts[3]) : null }).ToList();
            }
            // Scalars take the whole value, commas included, and numbers are read in the current
            // culture.
            return Convert.ChangeType(value, type);
        }

        private static Uri FileUri(string path)
        {
            // Relative paths resolve against the current directory, since new Uri rejects a
            // relative path as it stands.
            return new Uri(Path.GetFullPath(path));
        }
    }
}
