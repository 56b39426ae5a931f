// save data that can be merged with another copy of itself (local and cloud)
public interface IMergeable<T>
{
	T getDefaultData();
	T mergeData(T _otherData, ref bool _bMerged);
}
