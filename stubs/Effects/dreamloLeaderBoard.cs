// Stand-in for the dreamlo web leaderboard: keeps the scores it is given in memory (best per player), no network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public struct Score
    {
        public string playerName;
        public int score;
    }

    readonly Dictionary<string, int> board = new Dictionary<string, int>();
    Score[] loaded = new Score[0];

    public void AddScore(string playerName, int totalScore)
    {
        int best;
        if (!board.TryGetValue(playerName, out best) || totalScore > best) board[playerName] = totalScore;
    }

    public void LoadScores()
    {
        loaded = board.Select(s => new Score { playerName = s.Key, score = s.Value }).ToArray();
    }

    public List<Score> ToListHighToLow()
    {
        return loaded.OrderByDescending(s => s.score).ToList();
    }
}
