/*
 * Anchor holds a head and a tail Coords, two integer points and a float length, and raises
 * PropertyChanged from each property setter so bound views can follow edits. Read and Write move
 * the five fields to and from a binary stream in one fixed order, passing the format version on to
 * Coords only.
 */
using System.ComponentModel;

namespace ZenriNex.PathEditorPro.Data
{
    /// <summary>
    /// Current Anchor: A series of grid nodes and possible trigger events.
    /// </summary>
    public class Anchor : INotifyPropertyChanged
    {
        private Coords _anchorHead;
        private Coords _anchorTail;
        // head and tail are some values sent to the device, not sure what the values mean
        private int _headPoint;  // Start of the sequence
        private int _tailPoint;  // End of the sequence
        private float _seqLength;

        /// <summary>
        /// Each setter stores the value and raises PropertyChanged even when it equals the old one,
        /// so listeners may get repeat notifications.
        /// </summary>
        public Coords AnchorHead
        {
            set
            {
                _anchorHead = value;
                OnPropertyChanged("AnchorHead");
            }
            get { return _anchorHead; }
        }
        public Coords AnchorTail
        {
            set
            {
                _anchorTail = value;
                OnPropertyChanged("AnchorTail");
            }
            get { return _anchorTail; }
        }
        public int HeadPoint
        {
            set
            {
                _headPoint = value;
                OnPropertyChanged("HeadPoint");
            }
            get { return _headPoint; }
        }
        public int TailPoint
        {
            set
            {
                _tailPoint = value;
                OnPropertyChanged("TailPoint");
            }
            get { return _tailPoint; }
        }
        public float SeqLength
        {
            set
            {
                _seqLength = value;
                OnPropertyChanged("SeqLength");
            }
            get { return _seqLength; }
        }

        /// <summary>
        /// The object initializer writes the backing fields rather than the properties, so building
        /// an anchor from a stream raises no PropertyChanged. The read order must mirror Write
        /// exactly: head Coords, tail Coords, two Int32 values, then one Single.
        /// </summary>
        public static Anchor Read(System.IO.BinaryReader reader, int version)
        {
            return new Anchor
            {
                _anchorHead = Coords.Read(reader, version),
                _anchorTail = Coords.Read(reader, version),
                _headPoint = reader.ReadInt32(),
                _tailPoint = reader.ReadInt32(),
                _seqLength = reader.ReadSingle(),
            };
        }

        /// <summary>
        /// Writes the same order Read expects. Changing either method alone would misalign every
        /// later value in the stream.
        /// </summary>
        public static void Write(System.IO.BinaryWriter writer, Anchor anchor, int version)
        {
            Coords.Write(writer, anchor._anchorHead, version);
            Coords.Write(writer, anchor._anchorTail, version);
            writer.Write(anchor._headPoint);
            writer.Write(anchor._tailPoint);
            writer.Write(anchor._seqLength);
        }

        public Anchor(Coords anchorHead, Coords anchorTail, int headPoint, int tailPoint, float seqLength )
        {
            _anchorHead = anchorHead;
            _anchorTail = anchorTail;
            _headPoint = headPoint;
            _tailPoint = tailPoint;
            _seqLength = seqLength;
        }

        /// <summary>
        /// The default anchor has default Coords at both ends, HeadPoint 0, TailPoint 1 and
        /// SeqLength 0.
        /// </summary>
        public Anchor() : this(new Coords(), new Coords(), 0, 1, 0) { }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers nothing is raised. The name given must match the property name
        /// exactly for bindings to refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
