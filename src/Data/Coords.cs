/*
 * Holds one 3D point as three floats and exposes each axis in two forms: the raw X/Y/Z as stored,
 * and GameX/GameY/GameZ, which are derived from the raw value by scaling and offsetting. Writing
 * either form of an axis updates the same backing field and raises change notifications for both
 * names, so bound views of either form stay in sync. Read and Write move the three floats to and
 * from a binary stream in X, Y, Z order.
 */
using System.ComponentModel;
using System.IO;

namespace ZenriNex.PathEditorPro.Data
{
    public class Coords : INotifyPropertyChanged
    {
        #region Fields

        private float _x;
        private float _y;
        private float _z;

        #endregion

        #region Properties
        public float X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
                OnPropertyChanged("X");
                OnPropertyChanged("GameX");
            }
        }

        public float GameX
        {
            get
            {
                // Math.Round uses banker's rounding by default; e.g. _x = 1000 gives (1000 + 4000)
                // / 10 = 500, and _x = -3995 gives 0.5, which rounds to 0.
                return (float)System.Math.Round((_x + 4000) / 10);
            }
            set
            {
                // The stored value is rounded as well, so setting GameX to 12.34 stores
                // round(123.4 - 4000) = -3877, and reading GameX back gives round(12.3) = 12.
                _x = (float)System.Math.Round((value * 10) - 4000);
                OnPropertyChanged("X");
                OnPropertyChanged("GameX");
            }
        }

        public float Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
                OnPropertyChanged("Y");
                OnPropertyChanged("GameY");
            }
        }

        public float GameY
        {
            get
            {
                // Y has no offset, only the factor of 10, so _y = 125 reads as round(12.5) = 12
                // under banker's rounding.
                return (float)System.Math.Round(_y / 10);
            }
            set
            {
                _y = (float)System.Math.Round(value * 10);
                OnPropertyChanged("Y");
                OnPropertyChanged("GameY");
            }
        }

        public float Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
                OnPropertyChanged("Z");
                OnPropertyChanged("GameZ");
            }
        }

        public float GameZ
        {
            get
            {
                return (float)System.Math.Round((_z + 5500) / 10);
            }
            set
            {
                _z = (float)System.Math.Round((value * 10) - 5500);
                OnPropertyChanged("Z");
                OnPropertyChanged("GameZ");
            }
        }

        #endregion

        #region Methods

        public static Coords Read(BinaryReader reader, int version)
        {
            var coords = new Coords();

            // Fields are assigned directly rather than through the setters, so no change
            // notifications are raised while loading.
            coords._x = reader.ReadSingle();
            coords._y = reader.ReadSingle();
            coords._z = reader.ReadSingle();

            return coords;
        }

        public static void Write(BinaryWriter writer, Coords coords, int version)
        {
            writer.Write(coords._x);
            writer.Write(coords._y);
            writer.Write(coords._z);
        }

        #endregion

        #region Constructor & Overloads

        public Coords(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public Coords() : this(0,0,0)
        {
        }
        #endregion

        #region Notification

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
