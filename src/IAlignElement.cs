/// <summary>
/// A segment-editor element (cube, bonus, jump) that snaps itself to the road grid.
/// </summary>
public interface IAlignElement
{
    void AlignToGrid();
}
