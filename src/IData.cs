/// <summary>
/// Data kept in a DataFile. InitData resets it to the values of a first start, as
/// DataFile.ResetSave does before saving.
/// </summary>
public interface IData
{
    void InitData();
}
