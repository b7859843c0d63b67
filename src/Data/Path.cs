/*
 * Models one path record, with a data-binding-ready property and change notification for every
 * field. The record holds an id, an NPC name looked up from that id, three integer fields, and
 * ordered lists of Coords and Anchor items. Read and Write share one binary layout: the first
 * field, the id, then the next two fields only when the first is above 1, then a count followed by
 * each coordinate, then a count followed by each anchor. ContainsText supports filtering by id or
 * NPC name. Clone returns a copy whose lists can gain or lose items without affecting the
 * original.
 */
using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;

namespace ZenriNex.PathEditorPro.Data
{
    public class Path : INotifyPropertyChanged, System.ICloneable
    {
        #region Fields

        private int _unk1;
        private int _id;
        private string _npcName;
        private int _unk2;
        private int _unk3;
        private ObservableCollection<Coords> _coordinates;
        private ObservableCollection<Anchor> _anchors;

        #endregion

        #region Properties

        public int Unk1
        {
            get
            {
                return _unk1;
            }
            set
            {
                _unk1 = value;
                OnPropertyChanged("Unk1");
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("Id");

                // Changing the id reruns the NPC lookup through the NpcName setter, which also
                // notifies NpcName and NpcNameNL.
                NpcName = Helpers.GetNpcStringByPath(_id);
            }
        }

        public string NpcName
        {
            get
            {
                return _npcName;
            }
            set
            {
                _npcName = value;
                OnPropertyChanged("NpcName");
                OnPropertyChanged("NpcNameNL");
            }
        }

        public string NpcNameNL
        {
            get
            {
                // Puts each ", "-separated part of the name on its own line, e.g. "A, B" becomes
                // "A" and "B" on two lines.
                return _npcName.Replace(", ", System.Environment.NewLine);
            }
        }

        public int Unk2
        {
            get
            {
                return _unk2;
            }
            set
            {
                _unk2 = value;
                OnPropertyChanged("Unk2");
            }
        }

        public int Unk3
        {
            get
            {
                return _unk3;
            }
            set
            {
                _unk3 = value;
                OnPropertyChanged("Unk3");
            }
        }

        public ObservableCollection<Coords> Coordinates
        {
            get
            {
                return _coordinates;
            }
            set
            {
                _coordinates = value;
                OnPropertyChanged("Coordinates");
            }
        }

        public ObservableCollection<Anchor> Anchors
        {
            get
            {
                return _anchors;
            }
            set
            {
                _anchors = value;
                OnPropertyChanged("Anchors");
            }
        }

        #endregion

        #region Methods

        public static Path Read(BinaryReader reader, int version)
        {
            var path = new Path();

            path._unk1 = reader.ReadInt32();
            path._id = reader.ReadInt32();
            // The field is set directly, bypassing the Id setter, so no notifications fire during
            // loading.
            path._npcName = Helpers.GetNpcStringByPath(path._id);

            // When the first field is 1 or less, the two optional fields are absent from the
            // stream and keep the -1 set by the default constructor. Write applies the same test,
            // so a record round-trips with the same byte layout.
            if (path._unk1 > 1) {
                path._unk2 = reader.ReadInt32();
                path._unk3 = reader.ReadInt32();
            }

            var numCoords = reader.ReadInt32();
            for (int i = 0; i < numCoords; i++) {
                path._coordinates.Add(Coords.Read(reader, version));
            }


            var numAnchors = reader.ReadInt32();
            for (int i = 0; i < numAnchors; i++) {
                path._anchors.Add(Anchor.Read(reader, version));
            }

            return path;
        }

        public static void Write(BinaryWriter writer, Path path, int version)
        {
            writer.Write(path._unk1);
            writer.Write(path._id);

            if (path._unk1 > 1) {
                writer.Write(path._unk2);
                writer.Write(path._unk3);
            }

            // Each count is written before its items, matching the reads in Read; a path with no
            // points still writes a zero count.
            writer.Write(path._coordinates.Count);
            foreach (var coord in path._coordinates) {
                Coords.Write(writer, coord, version);
            }

            writer.Write(path._anchors.Count);
            foreach (var anchor in path._anchors) {
                Anchor.Write(writer, anchor, version);
            }

        }

        #endregion

        #region Constructor & Overloads

        public Path(int unk1, int id, int unk2, int unk3)
        {
            _unk1 = unk1;
            _id = id;
            _npcName = Helpers.GetNpcStringByPath(_id);
            _unk2 = unk2;
            _unk3 = unk3;
            _coordinates = new ObservableCollection<Coords>();
            _anchors = new ObservableCollection<Anchor>();
        }

        /// <summary>
        /// The first field defaults to 3, so a new path written out includes both optional fields,
        /// each as -1.
        /// </summary>
        public Path() : this(3,0,-1,-1)
        {
        }
        #endregion

        #region Search

        public bool ContainsText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            // The id is matched as a plain substring, e.g. id 1205 matches "20"; the name check
            // below ignores case.
            if (_id.ToString().IndexOf(text) > -1)
                return true;

            // Names equal to the unknown-NPC resource text are skipped, so searching for words in
            // that placeholder does not match every unresolved path.
            if (!_npcName.Equals(ZenriNex.PathEditorPro.Properties.Resources.NpcListUnknown) && _npcName.IndexOf(text, System.StringComparison.InvariantCultureIgnoreCase) > -1)
                return true;

            return false;
        }
        
        #endregion

        #region Notification

        public string Name
        {
            get 
            {
                // Serves as the display text through ToString, e.g. the resource text followed by
                // " : 42" for id 42.
                return Properties.Resources.Path + " : " + _id.ToString();
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public object Clone()
        {
            var path = new Path();

            path._unk1 = _unk1;
            path._id = _id;
            path._npcName = _npcName;
            path._unk2 = _unk2;
            path._unk3 = _unk3;
            // The new collections hold the same Coords and Anchor objects, so moving a point in
            // the clone also moves it in the original, while adding or removing items does not.
            path._coordinates = new ObservableCollection<Coords>(_coordinates);
            path._anchors = new ObservableCollection<Anchor>(_anchors);
        
            return path;
        }
    }
}
