/*
 * Records which attachment sits in each of seven mount slots, with -1 marking an empty slot,
 * checks whether the chosen set may be combined, and formats the filled slots as text by looking
 * each ID up in Attachments.
 */
using System.Text;
using org.daldevel.games.JAguns.data;

namespace org.daldevel.games.JAguns.calc;

public class AttachmentConfig
{
    public int LaserID { get; set; }
    public int ReflexSightID { get; set; }
    public int ScopeID { get; set; }
    public int MuzzleID { get; set; }
    public int StockID { get; set; }
    public int SupportID { get; set; }
    public int InternalID { get; set; }

    /// <summary>
    /// Every slot starts empty; both IsValid and ToString treat any ID of 0 or less as no
    /// attachment.
    /// </summary>
    public AttachmentConfig()
    {
        this.LaserID = -1;
        this.ReflexSightID = -1;
        this.ScopeID = -1;
        this.MuzzleID = -1;
        this.StockID = -1;
        this.SupportID = -1;
        this.InternalID = -1;
    }

    public bool IsValid()
    {
        // combining a reflect sight and a scope is not allowed
        // and neither is with a lase
        if (this.ReflexSightID == Attachments.ismVirID)
        {
            // The rule applies only when the reflex ID equals that one value; any other reflex ID
            // passes with a laser or scope fitted.
            if (LaserID > 0)
                return false;
            if (ScopeID > 0)
                return false;
        }

        return true;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        AddAttachmentSegment(LaserID, "laser", sb);
        AddAttachmentSegment(ReflexSightID, "reflex", sb);
        AddAttachmentSegment(ScopeID, "scope", sb);
        AddAttachmentSegment(MuzzleID, "muzzle", sb);
        AddAttachmentSegment(StockID, "stock", sb);
        AddAttachmentSegment(SupportID, "support", sb);
        AddAttachmentSegment(InternalID, "internal", sb);
        return sb.ToString();
    }

    private static void AddAttachmentSegment(int attachmentID, string positionName, StringBuilder builder)
    {
        if (attachmentID > 0)
        {
            var attachmentName = Attachments.GetAttachment(attachmentID).Name;
            // The separator goes before every segment after the first, giving for example "laser =
            // A, scope = B"; with every slot empty the result is an empty string.
            if (builder.Length > 0)
                builder.Append(", ");
            builder.Append($"{positionName} = {attachmentName}");
        }
    }
}
