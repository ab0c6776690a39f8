/*
 * Wraps a seeded TBrand generator for battle code and counts every value drawn. Start picks the
 * seed: the one from Initialize, or the battle's init seed while the field is still -1. Initialize
 * must therefore come before Start, and Random and AddCount need Start or Reset to have run first.
 */
using System.Collections;
using brivovio;
using UnityEngine;

namespace Battle
{
    public class RandomNumberGenerator : BattleBehaviour
    {
        private TBrand _tbRandom;

        [SerializeField] private int _randamCount;
        /// <summary>
        /// -1 means no seed was given.
        /// </summary>
        [SerializeField] private int _randamSeed = -1;

        public static string GetLogText()
        {
            return string.Empty;
        }

        public void Initialize(int randamSeed) {
            _randamSeed = randamSeed;
        }

        private IEnumerator Start()
        {
            if (_randamSeed == -1) {
                _randamSeed = BattleDataInfo.InitBattleDataInfo.GetInitRandamSeed();
            }
            _tbRandom = new TBrand(_randamSeed);
            initialized = true;

            yield break;
        }

        /// <summary>
        /// Rebuilds the generator from the new seed but keeps _randamCount, so GetCount counts
        /// across resets.
        /// </summary>
        public void Reset(int randamSeed)
        {
            _randamSeed = randamSeed;
            _tbRandom = new TBrand(_randamSeed);
        }

        public int Random(string mark = "")
        {
            int rand = _tbRandom.Random();
            ++_randamCount;

            return rand;
        }

        public int Random(int max, string mark = "")
        {
            int rand = _tbRandom.Random(max);
            ++_randamCount;

            return rand;
        }

        public int Random(int min, int max, string mark = "")
        {
            int rand = _tbRandom.Random(min, max);
            ++_randamCount;

            return rand;
        }

        /// <summary>
        /// Discards draws until the counter reaches count. With 3 drawn and count 5 it draws twice;
        /// a count at or below the current one does nothing.
        /// </summary>
        public void AddCount(int count)
        {
            while (_randamCount < count)
            {
                _tbRandom.Random();
                ++_randamCount;
            }
        }

        public int GetCount()
        {
            return _randamCount;
        }
    }
}
