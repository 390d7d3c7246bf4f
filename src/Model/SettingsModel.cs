/*
 * Keeps display settings in memory and copies them to and from the application's
 * Properties.Settings store. The constructor loads stored values at once. Each setter stores a
 * differing value and raises Modified, while an equal value leaves the flag alone. Reload reads
 * the store again and clears Modified; Save writes only when something changed, then clears it.
 * Fonts are stored by their Source names and rebuilt as FontFamily objects on load.
 */
using System.Windows.Media;

namespace Diploma.Model
{
    internal class SettingsModel : ISettingsModel
    {
        public SettingsModel()
        {
            // Reload rather than LoadSettings alone: loading goes through the setters, which raise
            // Modified on a fresh instance, and Reload clears the flag afterwards.
            Reload();
        }

        string _Caption;
        public string Caption
        {
            get { return _Caption; }
            set
            {
                // The early return keeps an unchanged assignment from marking the model modified;
                // every setter below follows this pattern.
                if (_Caption == value) return;
                _Caption = value;
                Modified = true;
            }
        }

        int _DTop;
        public int DTop
        {
            get { return this._DTop; }
            set
            {
                if (_DTop == value) return;
                _DTop = value;
                Modified = true;
            }
        }

        int _DLeft;
        public int DLeft
        {
            get { return this._DLeft; }
            set
            {
                if (_DLeft == value) return;
                _DLeft = value;
                Modified = true;
            }
        }

        int _FTop;
        public int FTop
        {
            get { return this._FTop; }
            set
            {
                if (_FTop == value) return;
                _FTop = value;
                Modified = true;
            }
        }

        int _FLeft;
        public int FLeft
        {
            get { return this._FLeft; }
            set
            {
                if (_FLeft == value) return;
                _FLeft = value;
                Modified = true;
            }
        }

        int _BTop;
        public int BTop
        {
            get { return this._BTop; }
            set
            {
                if (_BTop == value) return;
                _BTop = value;
                Modified = true;
            }
        }

        int _BLeft;
        public int BLeft
        {
            get { return this._BLeft; }
            set
            {
                if (_BLeft == value) return;
                _BLeft = value;
                Modified = true;
            }
        }

        FontFamily _FntTitle;
        public FontFamily FntTitle
        {
            get { return this._FntTitle; }
            set
            {
                if (_FntTitle == value) return;
                _FntTitle = value;
                Modified = true;
            }
        }

        FontFamily _FntText;
        public FontFamily FntText
        {
            get { return this._FntText; }
            set
            {
                if (_FntText == value) return;
                _FntText = value;
                Modified = true;
            }
        }

        FontFamily _FntData;
        public FontFamily FntData
        {
            get { return this._FntData; }
            set
            {
                if (_FntData == value) return;
                _FntData = value;
                Modified = true;
            }
        }

        FontFamily _FntFIO;
        public FontFamily FntFIO
        {
            get { return this._FntFIO; }
            set
            {
                if (_FntFIO == value) return;
                _FntFIO = value;
                Modified = true;
            }
        }

        double _FntTitleSize;
        public double FntTitleSize
        {
            get { return this._FntTitleSize; }
            set
            {
                // Doubles are compared exactly, so even a tiny difference in size counts as a
                // change.
                if (_FntTitleSize == value) return;
                _FntTitleSize = value;
                Modified = true;
            }
        }

        double _FntTextSize;
        public double FntTextSize
        {
            get { return this._FntTextSize; }
            set
            {
                if (_FntTextSize == value) return;
                _FntTextSize = value;
                Modified = true;
            }
        }

        double _FntDataSize;
        public double FntDataSize
        {
            get { return this._FntDataSize; }
            set
            {
                if (_FntDataSize == value) return;
                _FntDataSize = value;
                Modified = true;
            }
        }

        double _FntFIOSize;
        public double FntFIOSize
        {
            get { return this._FntFIOSize; }
            set
            {
                if (_FntFIOSize == value) return;
                _FntFIOSize = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Only the setters raise this flag, and only Reload and SaveSettings clear it.
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// Writes every field whether or not it changed. A font that is null makes its Source
        /// access throw before anything is saved.
        /// </summary>
        private void SaveSettings()
        {
            Properties.Settings.Default.Caption = Caption;
            Properties.Settings.Default.DTop = DTop;
            Properties.Settings.Default.DLeft = DLeft;
            Properties.Settings.Default.FTop = FTop;
            Properties.Settings.Default.FLeft = FLeft;
            Properties.Settings.Default.BTop = BTop;
            Properties.Settings.Default.BLeft = BLeft;

            // Fonts are kept in the store as their Source name strings.
            Properties.Settings.Default.FntTitle = FntTitle.Source;
            Properties.Settings.Default.FntText = FntText.Source;
            Properties.Settings.Default.FntData = FntData.Source;
            Properties.Settings.Default.FntFIO = FntFIO.Source;

            Properties.Settings.Default.FntTitleSize = FntTitleSize;
            Properties.Settings.Default.FntTextSize = FntTextSize;
            Properties.Settings.Default.FntDataSize = FntDataSize;
            Properties.Settings.Default.FntFIOSize = FntFIOSize;

            // Modified is cleared only after Save returns, so a save that throws leaves the model
            // marked modified.
            Properties.Settings.Default.Save();
            Modified = false;
        }
        /// <summary>
        /// Each assignment passes through its setter, so on a fresh instance every non-default
        /// value raises Modified.
        /// </summary>
        private void LoadSettings()
        {
            Caption = Properties.Settings.Default.Caption;
            DTop = Properties.Settings.Default.DTop;
            DLeft = Properties.Settings.Default.DLeft;
            FTop = Properties.Settings.Default.FTop;
            FLeft = Properties.Settings.Default.FLeft;
            BTop = Properties.Settings.Default.BTop;
            BLeft = Properties.Settings.Default.BLeft;

            // Stored names are turned back into FontFamily objects, the reverse of SaveSettings
            // writing Source.
            FntTitle = new FontFamily(Properties.Settings.Default.FntTitle);
            FntText = new FontFamily(Properties.Settings.Default.FntText);
            FntData = new FontFamily(Properties.Settings.Default.FntData);
            FntFIO = new FontFamily(Properties.Settings.Default.FntFIO);

            FntTitleSize = Properties.Settings.Default.FntTitleSize;
            FntTextSize = Properties.Settings.Default.FntTextSize;
            FntDataSize = Properties.Settings.Default.FntDataSize;
            FntFIOSize = Properties.Settings.Default.FntFIOSize;
        }

        public void Reload()
        {
            LoadSettings();
            Modified = false;
        }

        public void Save()
        {
            // An untouched model never writes to the store.
            if (!Modified) return;

            SaveSettings();
        }
    }

    internal class SettingsModelBuilder
    {
        /// <summary>
        /// Returns a new instance on each call, and each loads from the store in its constructor,
        /// so two instances don't share unsaved edits.
        /// </summary>
        public static ISettingsModel GetNewSettings()
        {
            return new SettingsModel();
        }
    }
}
