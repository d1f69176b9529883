/*
 * Checks that only the ten highest scores are kept, highest first with their stats, and that they
 * are reloaded after the cached instance is cleared.
 */
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoringTests
{
    /// <summary>As a new run of the program: the scores are read anew from the stored file.</summary>
    internal static void ForgetScores() =>
        typeof(ScoringData).GetField("scoringData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    [Fact]
    public void TenLongestRunsAreKeptFirstWithTheirStatsAndSurviveARestart()
    {
        File.Delete("playerprefs.txt");
        ForgetScores();
        // Eleven scores, 10 to 110; the lowest must be dropped.
        for (int i = 1; i <= 11; i++)
            ScoringData.Instance.AddScore(i * 10, i, 1);

        ForgetScores();
        ScoringData scores = ScoringData.Instance;
        Assert.Equal(new[] { 110, 100, 90, 80, 70, 60, 50, 40, 30, 20 }, scores.Scores);
        // Stats follow score order: index 0 is 110 (i=11), index 9 is 20 (i=2).
        Assert.EndsWith("#11#1", scores.Stats[0]);
        Assert.EndsWith("#2#1", scores.Stats[9]);
    }
}
