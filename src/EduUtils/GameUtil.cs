using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Data.RuleSet;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws numbers of a range (both ends inclusive) without repeats until every one was drawn.
    /// </summary>
    public class Randomizer
    {
        public RandomRule randomRule;

        private readonly int min;
        private readonly int max;
        private readonly bool autoReset;
        private bool hasDrawn;
        private int lastDrawn;

        public Randomizer(IList items, bool autoReset = true) : this(0, items.Count - 1, autoReset)
        {
        }

        public Randomizer(int min, int max, bool autoReset = true)
        {
            this.min = min;
            this.max = max;
            this.autoReset = autoReset;
            randomRule = new RandomRule(min, max);
        }

        public int getRandom(bool avoidLast = true)
        {
            bool wasReset = false;
            if (!randomRule.hasNumbersLeft())
            {
                if (!autoReset)
                {
                    throw new InvalidOperationException("Randomizer has no numbers left between " + min + " and " + max + ".");
                }
                randomRule.Reset();
                wasReset = true;
            }

            List<int> candidates = new List<int>();
            for (int i = min; i <= max; i++)
            {
                if (!randomRule.IsBlocked(i))
                {
                    candidates.Add(i);
                }
            }

            // After a reset the number drawn just before is skipped once, so it does not repeat.
            if (wasReset && avoidLast && hasDrawn && candidates.Count > 1)
            {
                candidates.Remove(lastDrawn);
            }

            int number = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            randomRule.addBlock(number);
            hasDrawn = true;
            lastDrawn = number;
            return number;
        }
    }

    /// <summary>
    /// Life markers: one child of this object per life.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        [SerializeField] private int lifes = 3;

        public int Lifes => lifes;

        /// <summary>
        /// Takes one life, hides its marker and returns the lives left.
        /// </summary>
        public int decreaseLifes()
        {
            lifes--;
            if (lifes >= 0 && lifes < transform.childCount)
            {
                transform.GetChild(lifes).gameObject.SetActive(false);
            }
            return lifes;
        }
    }
}

namespace EduUtils.Data.RuleSet
{
    /// <summary>
    /// The numbers of a Randomizer's range that may not be drawn.
    /// </summary>
    public class RandomRule
    {
        private readonly int min;
        private readonly int max;
        private readonly List<int> blocks = new List<int>();

        public RandomRule(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public void addBlock(int number)
        {
            blocks.Add(number);
        }

        public int getLastBlock()
        {
            return blocks[blocks.Count - 1];
        }

        public bool hasNumbersLeft()
        {
            for (int i = min; i <= max; i++)
            {
                if (!blocks.Contains(i))
                {
                    return true;
                }
            }
            return false;
        }

        public void Reset()
        {
            blocks.Clear();
        }

        internal bool IsBlocked(int number)
        {
            return blocks.Contains(number);
        }
    }
}
