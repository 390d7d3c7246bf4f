/*
 * Contract for the editable display settings: a caption, three top/left offset pairs, and four
 * font families with sizes. It also declares Reload, Save and a read-only Modified flag.
 */
using System.Windows.Media;

namespace Diploma.Model
{
    interface ISettingsModel
    {
        string Caption { get; set; }

        int DTop { get; set; }
        int DLeft { get; set; }

        int FTop { get; set; }
        int FLeft { get; set; }

        int BTop { get; set; }
        int BLeft { get; set; }

        FontFamily FntTitle { get; set; }
        double FntTitleSize { get; set; }

        FontFamily FntData { get; set; }
        double FntDataSize { get; set; }

        FontFamily FntText { get; set; }
        double FntTextSize { get; set; }

        FontFamily FntFIO { get; set; }
        double FntFIOSize { get; set; }

        void Reload();
        void Save();

        bool Modified { get; }
    }
}
