// Stand-in for the host's item classes: only the members that the add-in reads.
using System;
using System.Collections.Generic;

namespace MetaVideoEditorEvolved.AddIn.Entity
{
    public class Movie
    {
        public string Title { get; set; }
        public string OriginalTitle { get; set; }
        public string SortTitle { get; set; }
        public string MPAARating { get; set; }
        public string Overview { get; set; }
        public List<string> Countries { get; set; } = new List<string>();
        public List<string> Studios { get; set; } = new List<string>();
        public double Rating { get; set; }
        public int Duration { get; set; }
        public int Year { get; set; }
        public List<Person> CastMembers { get; set; } = new List<Person>();
        public List<Uri> Posters { get; set; } = new List<Uri>();
        public List<Uri> Backdrops { get; set; } = new List<Uri>();
        public List<Trailer> Trailers { get; set; } = new List<Trailer>();
    }

    public class Serie
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Overview { get; set; }
        public List<string> Genres { get; set; } = new List<string>();
        public List<string> Studios { get; set; } = new List<string>();
        public double Rating { get; set; }
        public int Duration { get; set; }
        public int Year { get; set; }
        public List<Person> CastMembers { get; set; } = new List<Person>();
        public List<Uri> Posters { get; set; } = new List<Uri>();
        public List<Uri> Backdrops { get; set; } = new List<Uri>();
        public List<Uri> Graphicals { get; set; } = new List<Uri>();
    }

    public class Season
    {
        public int Number { get; set; }
        public List<Uri> Images { get; set; } = new List<Uri>();
    }

    public class Episode
    {
        public string Name { get; set; }
        public string Overview { get; set; }
        public int Number { get; set; }
        public int SeasonNumber { get; set; }
        public double Rating { get; set; }
        public List<string> GuestStars { get; set; } = new List<string>();
        public List<string> Directors { get; set; } = new List<string>();
        public List<Uri> Images { get; set; } = new List<Uri>();
    }

    public class Person
    {
        public string FullName { get; set; }
        public string Role { get; set; }
        public string Activity { get; set; }
        public Uri Picture { get; set; }
    }

    public class Trailer
    {
        public Uri DefaultPath { get; set; }
    }
}
