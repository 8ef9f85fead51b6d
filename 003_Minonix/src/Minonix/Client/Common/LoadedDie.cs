/*
 * Samples an index from 0 to n-1 with weighted probabilities, using an alias table built once in
 * the constructor, so each draw costs at most two calls to the supplied random function. That
 * function is expected to return an integer in [0, m) for argument m. When all weights are equal,
 * or the int constructor is used, the die is flagged even and draws uniformly without touching the
 * tables.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Common
{
    /// <summary>Implements an n-sided die with arbitrary probabilities. </summary>
    public class LoadedDie
    {
        private readonly List<long> prob;
        private readonly List<int> alias;
        private readonly long total;
        private readonly int n;
        private readonly bool even;
        private readonly Func<int, int> _randomFunc;
        /// <summary>
        /// Builds a fair die with the given number of sides; no tables are built.
        /// </summary>
        public LoadedDie(int probs, Func<int, int> randomFunc)
        {
            prob = new List<long>();
            alias = new List<int>();
            total = 0;
            n = probs;
            even = true;
            _randomFunc = randomFunc;
        }

        /// <summary>
        /// Initializes a new instance of the LoadedDie class with the given probability masses. </summary>
        public LoadedDie(IEnumerable<int> probs, Func<int, int> randomFunc)
        {
            _randomFunc = randomFunc;
            if (probs == null) throw new ArgumentNullException("probs");
            prob = new List<long>();
            alias = new List<int>();
            total = 0;
            even = false;
            List<int> small = new List<int>();
            List<int> large = new List<int>();
            List<long> weights = new List<long>();
            foreach (var p in probs) weights.Add(p);
            n = weights.Count;
            // -1 marks max and min as not yet set, which works because negative weights are
            // rejected inside the loop.
            long max = -1, min = -1;
            foreach (var w in weights)
            {
                if (w < 0) throw new ArgumentException("probs contains a negative probability.");
                max = max < 0 || w > max ? w : max;
                min = min < 0 || w < min ? w : min;
                total += w;
            }
            // Equal weights need no table; this includes all-zero weights and an empty sequence.
            if (max == min)
            {
                even = true;
                return;
            }
            // Scaling each weight by n makes the average weight equal total, so total is the fill
            // level of every column.
            for (int j = 0; j < weights.Count; j++)
            {
                weights[j] = weights[j] * n;
                alias.Add(0);
                prob.Add(0);
            }
            for (int j = 0; j < weights.Count; j++)
            {
                if (weights[j] < total)
                    small.Add(j);
                else
                    large.Add(j);
            }
            // Pairs an underfull column with an overfull one. The small column keeps its own
            // weight as its threshold and takes the large one as alias, and the large column gives
            // up total minus that weight. Weights {1,3}: total is 4 and the scaled weights are
            // {2,6}; column 0 gets threshold 2 and alias 1, and column 1 drops to 4, which is
            // full.
            while (small.Count > 0 && large.Count > 0)
            {
                int l = small[small.Count - 1];
                small.RemoveAt(small.Count - 1);
                int g = large[large.Count - 1];
                large.RemoveAt(large.Count - 1);
                prob[l] = weights[l];
                alias[l] = g;
                weights[g] = (weights[g] + weights[l]) - total;
                if (weights[g] < total)
                    small.Add(g);
                else
                    large.Add(g);
            }
            // Leftover columns are treated as exactly full, so they never redirect to their alias.
            foreach (var g in large)
                prob[g] = total;
            foreach (var l in small)
                prob[l] = total;
        }

        /// <summary>Returns the number of sides of this die. </summary>
        public int Count { get { return n; } }

        /// <summary>Returns the next value according to this die's probabilities. </summary>
        public int NextValue()
        {
            // Picks a column uniformly, keeps it if a draw in [0, total) falls below its
            // threshold, and otherwise returns its alias. In the {1,3} example, side 0 comes up
            // with chance 1/2 × 2/4 = 1/4. On an even die, || skips the draw and the empty tables.
            int k = _randomFunc(n);
            return even || _randomFunc((int)total) < prob[k] ? k : alias[k];
        }
    }
}
