// marks data that is saved
public interface ISaveData
{
}
