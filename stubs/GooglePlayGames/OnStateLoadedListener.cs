// Stand-in for Google Play Games for Unity's OnStateLoadedListener (0.9.x cloud-state API): the callbacks of LoadState and UpdateState.
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}
