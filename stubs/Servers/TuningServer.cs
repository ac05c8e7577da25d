// Stand-in for the game's tuning server (game-server.example): the designers' table of unit stats
// and their rule for the stages, served as JSON record lists (id and timestamps as a web server's
// records have them) at /unit/go and /level/go, in the shape the title screen's download reads.
using System;
using System.Collections.Specialized;
using System.Linq;

static class TuningServer
{
    // The records' time: when this server started.
    static readonly string written = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");

    // Move rate, health, weapon damage, gold cost, most alive on a side, fallen resources before the
    // enemy sends it; the enemy's units join the stages in this order from Harvester on.
    static readonly (string name, float ms, int hp, int damage, int cost, int maximum, int trigger)[] units =
    {
        ("ResourceA", 0, 40, 0, 0, 0, 0),
        ("ResourceB", 0, 80, 0, 0, 0, 0),
        ("Harvester", 6, 60, 10, 3, 3, 0),
        ("Swordman", 5, 120, 12, 5, 10, 0),
        ("Archer", 5, 70, 9, 5, 8, 1),
        ("Crusader", 4, 240, 9, 7, 5, 2),
        ("Priest", 4, 90, 7, 7, 4, 3),
        ("Griffin", 7.5f, 170, 15, 8, 4, 4),
        ("Cyclops", 3, 450, 28, 10, 3, 6),
    };

    internal static Reply Answer(string path, NameValueCollection args)
    {
        if (path == "/unit/go")
        {
            return AdNetwork.Json(units.Select((u, i) => new
            {
                id = i + 1, created_at = written, updated_at = written, u.name, u.ms, u.hp, u.damage,
                u.cost, u.maximum, u.trigger
            }));
        }
        if (path == "/level/go")
        {
            // Stage n: more enemy gold, a harvester more every eight stages, one enemy type more every
            // three stages, the enemy units' level one higher every seven.
            return AdNetwork.Json(Enumerable.Range(1, 21).Select(n => new
            {
                id = n, created_at = written, updated_at = written, levelNum = n,
                unit = string.Join(",", units.Skip(2).Take(3 + n / 3).Select(u => u.name + "-" + (1 + (n - 1) / 7))),
                initialGold = 10 + 4 * (n - 1), rightX = -40.5f, harvesterCount = 1 + n / 8
            }));
        }
        return null;
    }
}
