/*
 * A resolver picks which saved-game metadata wins, and the enum names automatic resolution
 * strategies.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 0,
        UseOriginal = 1,
        UseUnmerged = 2
    }
}
