/*
 * Renders the weapon list as a single HTML page and writes it to weapons.html, replacing any
 * earlier file. GenerateHtmlTable drives the sequence. GenerateHeader opens the document and adds
 * the CSS classes, legend and two header rows; GenerateWeaponRow then appends one row per weapon
 * in the order received; finally, GenerateFooter closes the table, body and html elements that the
 * header opened. Small Format helpers turn nullable numbers, flags and attachment data into cell
 * text, mostly leaving a cell empty when a value is missing.
 */
using org.daldevel.games.JAguns.data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace org.daldevel.games.JAguns.export
{
    static internal class Exporter
    {
        /// <summary>
        /// This is a relative name, so the file lands in the process's current directory; the
        /// success message in MainWindow names the same file.
        /// </summary>
        private const string OUTPUTFILE = "weapons.html";

        /// <summary>
        /// The whole page is built in memory before writing, so an exception during generation
        /// leaves any existing file unchanged. Encoding.UTF8 writes a byte-order mark before the
        /// text.
        /// </summary>
        public static void Export(List<WeaponEntity> weapons)
        {
            string contents = GenerateHtmlTable(weapons);
            File.WriteAllText(OUTPUTFILE, contents, Encoding.UTF8);
        }

        /// <summary>
        /// An empty list still yields a valid page with the legend and header rows, but no weapon
        /// rows.
        /// </summary>
        private static string GenerateHtmlTable(List<WeaponEntity> weapons)
        {
            StringBuilder builder = new StringBuilder();

            GenerateHeader(builder);
            // Rows follow the list's order because nothing is sorted here, so MainWindow's
            // collection order is what appears.
            foreach(WeaponEntity weapon in weapons)
                GenerateWeaponRow(builder, weapon);
            GenerateFooter(builder);

            return builder.ToString();
        }

        /// <summary>
        /// The header cells must line up with GenerateWeaponRow. The group row spans 10+6+5+8+5 =
        /// 34 columns, the label row has 34 cells, and each weapon row emits 34 cells in the same
        /// order, so adding or moving a column means changing all three.
        /// </summary>
        private static void GenerateHeader(StringBuilder builder)
        {
            builder.AppendLine(@"<html>");
            builder.AppendLine(@"  <head>");
            builder.AppendLine(@"    <title>Alex's  Jagged Alliance v1.13 build 7609 weapon table</title>");
            builder.AppendLine(@"    <meta name=""keywords"" content=""Alex Jagged Alliance v1.13 7609 weapon table""/>");
            builder.AppendLine(@"    <meta name=""author"" content=""Alex Sample""/>");
            builder.AppendLine(@"    <meta name=""generator"" content=""JAguns application""/>");
            // These classes are shared by header and data cells. tc and tr set the text alignment,
            // while acc, dmg, aps, rdy and atm colour the accuracy, damage, action-point, reload
            // and attachment column groups.
            builder.AppendLine(@"    <style type=""text/css"">");
            builder.AppendLine(@"      .tc { text-align: center; }");
            builder.AppendLine(@"      .tr { text-align: right; }");
            builder.AppendLine(@"      .acc { color: #0000FF; }");
            builder.AppendLine(@"      .dmg { color: #FF0000; }");
            builder.AppendLine(@"      .aps { color: #00FF00; }");
            builder.AppendLine(@"      .rdy { color: #00AA00; }");
            builder.AppendLine(@"      .atm { color: #8B008B; }");
            builder.AppendLine(@"    </style>");
            builder.AppendLine(@"  </head>");
            builder.AppendLine(@"  <body>");
            builder.AppendLine(@"    <h1>Alex's Jagged Alliance v1.13 build 7609 weapon table</h1>");

            // The legend explains each abbreviation used in the label row below it.
            builder.AppendLine(@"    <p>Legenda:</p>");
            builder.AppendLine(@"    <p>");
            builder.AppendLine(@"      Index = index number in JA's weapon list;");
            builder.AppendLine(@"      Name = name;");
            builder.AppendLine(@"      Type = type (not the same as class);");
            builder.AppendLine(@"      AltType = alternative type;");
            builder.AppendLine(@"      Ammo = type of ammunition;");
            builder.AppendLine(@"      Mag = number of bullets in the magazine;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      Rng = range, in meters;");
            builder.AppendLine(@"      Acc = base accuracy;");
            builder.AppendLine(@"      Aim = max. number of times to aim;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      Dmg = base damage;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      rdy = APs to ready;");
            builder.AppendLine(@"      att = APs to fire a single shot;");
            builder.AppendLine(@"      bur = APs for a burst;");
            builder.AppendLine(@"      aut = APs for an autofire salvo;");
            builder.AppendLine(@"      lod = APs to reload;");
            builder.AppendLine(@"      rrd = APs for manual reload;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      Wt = weight, in kilograms;");
            builder.AppendLine(@"      Hands = number of hands needed;");
            builder.AppendLine(@"      Loud = base loudness;");
            builder.AppendLine(@"      Rely = reliability;");
            builder.AppendLine(@"      Rep = repair;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      choke = possibility of shotgun-attachments like duckbill and chokes;");
            builder.AppendLine(@"      supp. = best suppressor;");
            builder.AppendLine(@"      reflex = best reflex sight;");
            builder.AppendLine(@"      laser = best laser sight;");
            builder.AppendLine(@"      scope = best scope;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      stock = folding / retractable stock or rod &amp; spring yes/no;");
            builder.AppendLine(@"      drum = drum or rails yes / no;");
            builder.AppendLine(@"      grip = best grip or bipod;");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      Cool = coolness;");
            builder.AppendLine(@"      SciFi = science fiction;");
            builder.AppendLine(@"      Price = price;");
            builder.AppendLine(@"      Year = Year of introduction, real, guessed or fictional;");
            builder.AppendLine(@"      Score = Alex's overall score.");
            builder.AppendLine(@"      <br/>");
            builder.AppendLine(@"      Nota bene: Dmg = 0 and AP = 99 are dummy values, to be corrected.");
            builder.AppendLine(@"    </p>");

            // The first header row groups the columns. The empty colspan cells pad the spans so
            // the Action Points and Attachments labels sit over their columns.
            builder.AppendLine(@"    <table style=""font-size: small;"">");
            builder.AppendLine(@"      <tr style=""font-weight: bold;"">");
            builder.AppendLine(@"        <td colspan=""10""/>");
            builder.AppendLine(@"        <td colspan=""6"" style=""text-align: center;"">Action Points</td>");
            builder.AppendLine(@"        <td colspan=""5""/>");
            builder.AppendLine(@"        <td colspan=""8"" style=""text-align: center;"">Attachments</td>");
            builder.AppendLine(@"        <td colspan=""5""/>");
            builder.AppendLine(@"      </tr>");
            builder.AppendLine(@"      <tr style=""font-weight: bold;"">");
            builder.AppendLine(@"        <td>Index</td>");
            builder.AppendLine(@"        <td>Name</td>");
            builder.AppendLine(@"        <td>Type</td>");
            builder.AppendLine(@"        <td>AltType</td>");
            builder.AppendLine(@"        <td>Ammo</td>");
            builder.AppendLine(@"        <td>Mag</td>");
            builder.AppendLine(@"        <td class=""acc"">Rng</td>");
            builder.AppendLine(@"        <td class=""acc"">Acc</td>");
            builder.AppendLine(@"        <td class=""acc"">Aim</td>");
            builder.AppendLine(@"        <td class=""dmg"">Dmg</td>");
            builder.AppendLine(@"        <td class=""aps"">rdy</td>");
            builder.AppendLine(@"        <td class=""aps"">att</td>");
            builder.AppendLine(@"        <td class=""aps"">bur</td>");
            builder.AppendLine(@"        <td class=""aps"">aut</td>");
            builder.AppendLine(@"        <td class=""rdy"">lod</td>");
            builder.AppendLine(@"        <td class=""rdy"">rrd</td>");
            builder.AppendLine(@"        <td>Wt</td>");
            builder.AppendLine(@"        <td>Hands</td>");
            builder.AppendLine(@"        <td>Loud</td>");
            builder.AppendLine(@"        <td>Rely</td>");
            builder.AppendLine(@"        <td>Rep</td>");
            builder.AppendLine(@"        <td class=""atm"">choke</td>");
            builder.AppendLine(@"        <td class=""atm"">supp.</td>");
            builder.AppendLine(@"        <td class=""atm"">reflex</td>");
            builder.AppendLine(@"        <td class=""atm"">laser</td>");
            builder.AppendLine(@"        <td class=""atm"">scope</td>");
            builder.AppendLine(@"        <td class=""atm"">stock</td>");
            builder.AppendLine(@"        <td class=""atm"">drum</td>");
            builder.AppendLine(@"        <td class=""atm"">grip</td>");
            builder.AppendLine(@"        <td>Cool</td>");
            builder.AppendLine(@"        <td>SciFi</td>");
            builder.AppendLine(@"        <td>Price</td>");
            builder.AppendLine(@"        <td>Year</td>");
            builder.AppendLine(@"        <td>Score</td>");
            builder.AppendLine(@"      </tr>");
        }

        /// <summary>
        /// Emits one table row for a weapon, with its cell order matching the label row built in
        /// GenerateHeader.
        /// </summary>
        private static void GenerateWeaponRow(StringBuilder builder, WeaponEntity weapon)
        {
            // The row colour follows the parity of the WeaponAltType numeric value: odd gives
            // white and even gives #FFFFCC. In C# the remainder of a negative odd number is -1, so
            // such values would also get #FFFFCC.
            string bgcolor = ((int) weapon.WeaponAltType % 2 == 1) ? "#FFFFFF" : "#FFFFCC";

            builder.AppendLine(@"      <tr style=""background-color: " + bgcolor + @"; color: black;"">");
            builder.AppendLine(@"        <td class=""tr"">" + weapon.ID + @"</td>");
            // The name goes through WebUtility.HtmlEncode, so any & or < in it shows as text
            // instead of being read as markup.
            builder.AppendLine(@"        <td>" + System.Net.WebUtility.HtmlEncode(weapon.Name) + "</td>");
            builder.AppendLine(@"        <td>" + weapon.WeaponType.GetEnumDescription() + "</td>");
            builder.AppendLine(@"        <td>" + weapon.WeaponAltType.GetEnumDescription() + "</td>");
            builder.AppendLine(@"        <td>" + weapon.AmmoType.GetEnumDescription() + "</td>");
            // Nullable numeric columns come out as empty cells when the value is missing.
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Magazine) + "</td>");
            builder.AppendLine(@"        <td class=""tr acc"">" + Format(weapon.Range) + "</td>");
            builder.AppendLine(@"        <td class=""tr acc"">" + Format(weapon.Accuracy) + "</td>");
            builder.AppendLine(@"        <td class=""tr acc"">" + Format(weapon.Aim) + "</td>");
            builder.AppendLine(@"        <td class=""tr dmg"">" + Format(weapon.Damage) + "</td>");
            builder.AppendLine(@"        <td class=""tr aps"">" + Format(weapon.APReady) + "</td>");
            builder.AppendLine(@"        <td class=""tr aps"">" + Format(weapon.APSingle) + "</td>");
            builder.AppendLine(@"        <td class=""tr aps"">" + Format(weapon.APBurst) + "</td>");
            builder.AppendLine(@"        <td class=""tr aps"">" + Format(weapon.APAuto) + "</td>");
            builder.AppendLine(@"        <td class=""tr rdy"">" + Format(weapon.APReload) + "</td>");
            builder.AppendLine(@"        <td class=""tr rdy"">" + Format(weapon.APManualReload) + "</td>");
            // Weight always shows exactly one decimal, so 3 prints as 3.0.
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Weight, 1) + "</td>");
            builder.AppendLine(@"        <td class=""tr"">" + FormatHands(weapon.Hands) + "</td>");
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Loudness) + "</td>");
            builder.AppendLine(@"        <td class=""tc"">" + FormatQuality(weapon.Reliability) + "</td>");
            builder.AppendLine(@"        <td class=""tc"">" + FormatQuality(weapon.Repair) + "</td>");
            // The shotgun, stock and AmmoAdapter columns only say whether any fitting attachment
            // exists. The suppressor, sight, scope and support columns name the best one instead.
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatSupportedAttachments(weapon.Attachments, AttachmentType.Shotgun) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatRatedAttachments(weapon, AttachmentType.Suppressor) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatRatedAttachments(weapon, AttachmentType.ReflexSight) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatRatedAttachments(weapon, AttachmentType.LaserSight) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatRatedAttachments(weapon, AttachmentType.Scope) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatSupportedAttachments(weapon.Attachments, AttachmentType.Stock) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatSupportedAttachments(weapon.Attachments, AttachmentType.AmmoAdapter) + @"</td>");
            builder.AppendLine(@"        <td class=""tc atm"">" + FormatRatedAttachments(weapon, AttachmentType.Support) + @"</td>");
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Coolness) + "</td>");
            // SciFi prints as yes or no.
            builder.AppendLine(@"        <td class=""tc"">" + Format(weapon.Scifi) + "</td>");
            builder.AppendLine(@"        <td class=""tr"">" + FormatPrice(weapon.Price) + "</td>");
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Year) + "</td>");
            // Score is printed with two decimals, so 7.456 prints as 7.46.
            builder.AppendLine(@"        <td class=""tr"">" + Format(weapon.Score, 2) + "</td>");
            builder.AppendLine(@"      </tr>");
        }

        private static string Format(bool value)
        {
            return value ? @"yes" : "no";
        }

        /// <summary>
        /// A missing value becomes an empty cell; a present one goes through Convert.ToString with
        /// the current culture.
        /// </summary>
        private static string Format(int? value)
        {
            return (value.HasValue) ? Convert.ToString(value) : string.Empty;
        }

        /// <summary>
        /// Builds a fixed-decimal pattern; for example, digits 2 gives {0:0.00}, so 3.14159 prints
        /// as 3.14 and 2 prints as 2.00. The decimal separator follows the current culture, since
        /// no format provider is passed.
        /// </summary>
        private static string Format(double? value, int digits)
        {
            string zeroes = new string('0', digits);
            string pattern = "{0:0." + zeroes + "}";

            return (value.HasValue) ? string.Format(pattern, value) : string.Empty;
        }

        private static string FormatHands(int? value)
        {
            // Only exactly 2 prints 2#; 1, null and any other value print 1#.
            return (value == 2) ? "2#" : "1#";
        }

        private static string FormatQuality(int? value)
        {
            // Null prints 0, positive values get a plus sign, and zero or negative values print as
            // they are: 3 gives +3, 0 gives 0 and -2 gives -2.
            return (!value.HasValue) ? "0" : ((value > 0) ? $"+{value}" : Convert.ToString(value));
        }

        private static string FormatSupportedAttachments(IEnumerable<Attachment> weaponAttachments, AttachmentType attachmentType)
        {
            // Prints yes when the weapon's attachment list holds at least one attachment of the
            // requested type, and no otherwise; the list itself must not be null.
            return (weaponAttachments.Where(wa => wa.Type == attachmentType).Count() > 0) ? "yes" : "no";
        }

        private static string FormatRatedAttachments(WeaponEntity weapon, AttachmentType attachmentType)
        {
            // Asks the weapon for its best attachment ID of the given type. A result of zero or
            // below means there is none and leaves the cell empty; otherwise the cell shows that
            // attachment's short name from the Attachments lookup.
            int bestid = weapon.GetBestAttachmentID(attachmentType);
            return (bestid <= 0) ? string.Empty : Attachments.GetAttachment(bestid).ShortName;
        }

        private static string FormatPrice(int? value)
        {
            // 1500 prints as $ 1500, with no thousands separator; null gives an empty cell.
            return (value.HasValue) ? $"$ {value}" : string.Empty;
        }

        private static void GenerateFooter(StringBuilder builder)
        {
            // This closes the elements that GenerateHeader left open, so the two must be changed
            // together.
            builder.AppendLine(@"    </table>");
            builder.AppendLine(@"  </body>");
            builder.AppendLine(@"</html>");
        }
    }
}
