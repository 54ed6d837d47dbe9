/*
 * Holds per-difficulty tuning for a quest: costs, completion and mastery rewards, recommended
 * party PI, points and a point multiplier. Each of these is a base value paired with a named
 * curve. Deserialize reads the "min" and "max" bounds, then looks up each entry's curve name in
 * the supplied curve dictionary, and returns false as soon as a name is not found. The getters
 * depend on fields that only Deserialize assigns, so they should be called only after it succeeds.
 * Each getter evaluates the curve at difficulty - minDifficulty and adds the result to the base,
 * rounding it for integer results.
 */
namespace Quests
{
    using UnityEngine;
    using System.Collections.Generic;
    using System.Collections;

    public class DifficultyRange : EB.Missions.Serializable
    {
        /// <summary>
        /// Pairs a base value with the curve whose output is added to it at a given difficulty
        /// offset.
        /// </summary>
        public class ValueWithCurve<T>
        {
            public ValueWithCurve(T value, EB.Sparx.CurveData curve)
            {
                baseValue = value;
                this.curve = curve;
            }

            public T baseValue { get; private set; }
            public EB.Sparx.CurveData curve { get; private set; }
        }

        /// <summary>
        /// Each list entry yields at most one redeemer item per query; the fields stay null until
        /// Deserialize reaches their keys.
        /// </summary>
        private List<ValueWithCurve<EB.Sparx.RedeemerItem>> cost;
        private List<ValueWithCurve<EB.Sparx.RedeemerItem>> completionRewards;
        private List<ValueWithCurve<EB.Sparx.RedeemerItem>> masteryRewards;
        private ValueWithCurve<int> recommendedPartyPI;
        private ValueWithCurve<int> points;
        private ValueWithCurve<float> multiplier;

        /// <summary>
        /// Inclusive bounds read from "min" and "max"; minDifficulty is also the zero point of
        /// every curve evaluation.
        /// </summary>
        public int minDifficulty { get; private set; }
        public int maxDifficulty { get; private set; }

        public bool Deserialize(Dictionary<string, EB.Sparx.CurveData> curves, Hashtable data)
        {
            // Missing keys default to 0, so a range with neither key becomes 0..0 and passes the
            // check below.
            minDifficulty = EB.Dot.Integer("min", data, 0);
            maxDifficulty = EB.Dot.Integer("max", data, 0);
            // Rejects a negative minimum or an inverted range; an equal min and max (for example 3
            // and 3) is accepted.
            if (minDifficulty < 0 || minDifficulty > maxDifficulty) return false;
            // Steps run in order and stop at the first failure, so on false every later field
            // keeps its previous value.
            if (!ReadRedeemers(curves, data, "cost", ref cost)) return false;
            if (!ReadRedeemers(curves, data, "completionRewards", ref completionRewards)) return false;
            if (!ReadRedeemers(curves, data, "masteryRewards", ref masteryRewards)) return false;
            if (!ReadInt(curves, data, "recommendedPartyPI", ref recommendedPartyPI)) return false;
            if (!ReadInt(curves, data, "points", ref points)) return false;
            if (!ReadFloat(curves, data, "pointMultiplierDisplay", ref multiplier)) return false;
            return true;
        }

        private bool ReadRedeemers(Dictionary<string, EB.Sparx.CurveData> curves, Hashtable data, string name, ref List<ValueWithCurve<EB.Sparx.RedeemerItem>> result)
        {
            // A missing key gives an empty list, not a failure.
            var array = EB.Dot.Array(name, data, EB.Dot.EmptyArray);
            result = new List<ValueWithCurve<EB.Sparx.RedeemerItem>>();
            foreach (var entry in array) {
                var baseValue = new EB.Sparx.RedeemerItem(EB.Dot.Object("base", entry, null));
                var curveName = EB.Dot.String("curve", entry, string.Empty);
                // An unknown curve name fails the whole read; items already added remain in
                // result.
                if (!curves.ContainsKey(curveName)) return false;
                result.Add(new ValueWithCurve<EB.Sparx.RedeemerItem>(baseValue, curves[curveName]));
            }
            return true;
        }

        private bool ReadInt(Dictionary<string, EB.Sparx.CurveData> curves, Hashtable data, string name, ref ValueWithCurve<int> result)
        {
            // Replaces data with the nested object under name, then reads "base" and "curve" from
            // it.
            data = EB.Dot.Object(name, data, null);
            var baseValue = EB.Dot.Integer("base", data, 0);
            var curveName = EB.Dot.String("curve", data, string.Empty);
            if (!curves.ContainsKey(curveName)) return false;
            result = new ValueWithCurve<int>(baseValue, curves[curveName]);
            return true;
        }

        private bool ReadFloat(Dictionary<string, EB.Sparx.CurveData> curves, Hashtable data, string name, ref ValueWithCurve<float> result)
        {
            data = EB.Dot.Object(name, data, null);
            var baseValue = EB.Dot.Single("base", data, 0f);
            var curveName = EB.Dot.String("curve", data, string.Empty);
            if (!curves.ContainsKey(curveName)) return false;
            result = new ValueWithCurve<float>(baseValue, curves[curveName]);
            return true;
        }

        private List<EB.Sparx.RedeemerItem> GetRedeemers(List<ValueWithCurve<EB.Sparx.RedeemerItem>> redeemers, int difficulty)
        {
            var result = new List<EB.Sparx.RedeemerItem>();
            foreach (var item in redeemers)
            {
                // Example: base quantity 10 and a curve giving -12.4 at the offset; RoundToInt
                // gives -12, total is -2, and the item is dropped.
                var total = item.baseValue.Quantity + Mathf.RoundToInt(item.curve.CalculateValue(difficulty - minDifficulty));
                if (total <= 0)
                    continue;
                // Builds a new item with the base type and data and the scaled quantity, so the
                // stored base items are not modified.
                result.Add(new EB.Sparx.RedeemerItem(item.baseValue.Type, item.baseValue.Data, total));
            }
            return result;
        }

        public List<EB.Sparx.RedeemerItem> GetCost(int difficulty)
        {
            return GetRedeemers(cost, difficulty);
        }

        public List<EB.Sparx.RedeemerItem> GetCompletionRewards(int difficulty)
        {
            return GetRedeemers(completionRewards, difficulty);
        }

        public List<EB.Sparx.RedeemerItem> GetMasteryRewards(int difficulty)
        {
            return GetRedeemers(masteryRewards, difficulty);
        }

        public int GetRecommendedPartyPI(int difficulty)
        {
            // Example: base 500, minDifficulty 2, difficulty 5 evaluates the curve at 3; a curve
            // value of 149.6 rounds to 150, giving 650.
            return recommendedPartyPI.baseValue + Mathf.RoundToInt(recommendedPartyPI.curve.CalculateValue(difficulty - minDifficulty));
        }

        public int GetPoints(int difficulty)
        {
            return points.baseValue + Mathf.RoundToInt(points.curve.CalculateValue(difficulty - minDifficulty));
        }

        public float GetMultiplier(int difficulty)
        {
            // Unlike the integer getters, the curve output is added without rounding.
            return multiplier.baseValue + multiplier.curve.CalculateValue(difficulty - minDifficulty);
        }
    }
}
