/*
 * Plain holder of adventure progress. It keeps the current big level, small level and difficulty,
 * the overall maxima, and the maxima for each of difficulties 1 to 3. It also keeps the current
 * unlock level for each of those three difficulties. It has no logic, so callers keep the values
 * consistent.
 */
namespace Model.DataModel
{
    public class AdventureData
    {
        public int CurrentBigLevel { get; set; }

        public int CurrentSmallLevel { get; set; }

        public int CurrentDifficulty { get; set; }

        public int MaxBigLevel { get; set; }

        public int MaxSmallLevel { get; set; }

        public int MaxDifficulty { get; set; }

        public int MaxBigLevelDifficulty1 { get; set; }

        public int MaxSmallLevelDifficulty1 { get; set; }

        public int MaxBigLevelDifficulty2 { get; set; }

        public int MaxSmallLevelDifficulty2 { get; set; }

        public int MaxBigLevelDifficulty3 { get; set; }

        public int MaxSmallLevelDifficulty3 { get; set; }

        public int CurrentUnlockLevelDifficulty1 { get; set; }

        public int CurrentUnlockLevelDifficulty2 { get; set; }

        public int CurrentUnlockLevelDifficulty3 { get; set; }
    }
}
