/*
 * Scores how alike two signs are, for use in ranked results. A sign is built from its symbols and
 * its movement vector is set. Optional clean-up passes then drop or merge redundant symbols, and
 * ClassifySymbols sorts the symbols into hands, bodies, heads and others and rebuilds Symbols in
 * that order. SimilarityTo pairs the leading counted symbols of both signs through a score table
 * and an exhaustive search for the best one-to-one pairing. It then adjusts the score for count,
 * head, shoulder and contact differences, scales it to 0..1 and blends it with movement
 * similarity. The search keeps its working state in instance fields, so comparisons on the same
 * instance share them.
 */
using System;
using System.Collections.Generic;

namespace DalveVex
{
    /// <summary>
    /// One scored candidate; NMS holds the string "none" unless it is set.
    /// </summary>
    public class SFResult
    {
        public int SignID;
        public double Similarity;
        public Sign Sign;
        public string Meaning;
        public string Gloss;
        public int Ranking;
        public string NMS = "none";
    }

    class SFSign
    {
        /// <summary>
        /// The movement score gets this share of the final result and the symbol score gets the
        /// rest (0.9).
        /// </summary>
        const double MovementWeight = 0.1;
        /// <summary>
        /// If the counted symbol totals of the two signs differ by more than this, the score is
        /// zero.
        /// </summary>
        const int DiffLimit = 3;
        const int MaxSymbolCount = 16;  // The element of sign is SFSymbol, different from element of sign in Sign.
        /// <summary>
        /// This limit is checked only on the instance SimilarityTo is called on; more hands than
        /// this gives a zero score.
        /// </summary>
        const int MaxHandCount = 4;
        /// <summary>
        /// The score constants below work on a 0..1000 scale, and the sum is divided by 1000 at the
        /// end.
        /// </summary>
        const int HeadContactDiffWeight = 20;
        /// <summary>
        /// Penalty for each unit of count difference when the calling sign has fewer than 3 counted
        /// symbols; otherwise the penalty below is used.
        /// </summary>
        const int SymbolCountDiffPenalty1 = 110;
        const int SymbolCountDiffPenalty2 = 50;
        const int HeadBonus = 80;
        const int HeadShoulderSim = 50;
        const int ContactBonus = 20;

        #region Public member variables

        public int SignID;
        public List<SFSymbol> Hands = new List<SFSymbol>();
        public List<SFSymbol> Heads = new List<SFSymbol>();
        public List<SFSymbol> Bodies = new List<SFSymbol>();
        public List<SFSymbol> Contacts = new List<SFSymbol>();
        /// <summary>
        /// After ClassifySymbols the order is hands, bodies, heads, others, and no category 2
        /// symbols remain in the list.
        /// </summary>
        public List<SFSymbol> Symbols;
        public int HeadCount;
        public int ContactCount;
        /// <summary>
        /// Overwritten on both signs by every SimilarityTo call, so it reflects the last
        /// comparison.
        /// </summary>
        public int SymbolCount;
        public int HandCount;
        public int BodyCount;
        /// <summary>
        /// Counts body symbols whose Group, Symbol, Fill and Rotation are all 1.
        /// </summary>
        public int ShoulderCount;
        public int OtherCount;
        public SFSignVector MovementVector = new SFSignVector();

        #endregion

        #region Private member variables

        /// <summary>
        /// Pairwise scores [symbol of shorter sign, symbol of longer sign], rebuilt on each
        /// comparison.
        /// </summary>
        int[,] SimTable;
        /// <summary>
        /// Comb is the pairing under test: Comb[i] is the longer-sign index given to shorter-sign
        /// symbol i; MaxComb keeps a copy of the best one.
        /// </summary>
        int[] Comb;
        int MaxSim;
        int[] MaxComb;
        bool[] Used;  // aux.var. for "SearchMaxSim"
        public const int BonusSum = 100;

        #endregion

        public SFSign()
        {
            this.Symbols = new List<SFSymbol>();
        }

        public SFSign(Sign sign, bool removeRedundancy)
        {
            Symbols = new List<SFSymbol>(sign.Symbols.Count);
            foreach (ISWA symbol in sign.Symbols)
            {
                SFSymbol newSymbol = new SFSymbol(symbol);
                this.Symbols.Add(newSymbol);
            }
            // This runs before the clean-up passes and classification, so SetVector gets the
            // symbols in their original list and order.
            SetMovementVector();
            // The shoulder removal works on indexes taken just before it, so each pass finds its
            // own positions afresh.
            if (removeRedundancy)
            {
                TryToRemoveShoulderSymbol();
                TryToReplaceSqueezeWithFist();
                TryRemoveRedundantHand();
            }
            // Classification runs last, so the counts and the ordered Symbols list reflect the
            // cleaned-up symbols.
            ClassifySymbols();
        }

        public bool IsEmpty { get { return Symbols.Count == 0; } }

        /// <summary>
        /// Returns (combined, symbol part, movement part). The symbol part is already scaled by 0.9
        /// and the movement part by 0.1, so the combined value is their sum.
        /// </summary>
        public Tuple<double, double, double> SimilarityTo(SFSign sign2)
        {
            SFSign sign1 = this;
            bool allOthersAreHeads = false;

            // Counted symbols are normally hands and bodies only. Heads, contacts and others
            // affect the score through the bonuses and penalties below.
            sign1.SymbolCount = sign1.HandCount + sign1.BodyCount;
            sign2.SymbolCount = sign2.HandCount + sign2.BodyCount;
            // If either sign has no hands or bodies, both signs also count heads and others, so
            // head-only signs can still be paired.
            if (sign1.SymbolCount == 0 || sign2.SymbolCount == 0)
            {
                sign1.SymbolCount = sign1.SymbolCount + sign1.HeadCount + sign1.OtherCount;
                sign2.SymbolCount = sign2.SymbolCount + sign2.HeadCount + sign2.OtherCount;
                // With no other symbols on either side, the heads are already inside the pairing,
                // and this flag stops them earning the head bonus a second time.
                if (sign1.OtherCount == 0 && sign2.OtherCount == 0)
                {
                    allOthersAreHeads = true;
                }
            }
            // Because of the ordering set by ClassifySymbols, capping takes the first 16 symbols,
            // with hands first.
            if (sign1.SymbolCount > MaxSymbolCount) { sign1.SymbolCount = MaxSymbolCount; }
            if (sign2.SymbolCount > MaxSymbolCount) { sign2.SymbolCount = MaxSymbolCount; }
            if (sign1.HandCount > MaxHandCount) { return Tuple.Create<Double, Double, Double>(0, 0, 0); }
            // A sign with hands is never matched to a sign without hands.
            if (sign1.HandCount == 0 && sign2.HandCount > 0 ||
                 sign1.HandCount > 0 && sign2.HandCount == 0)
            {
                return Tuple.Create<Double, Double, Double>(0, 0, 0);
            }
            int countDiff = sign2.SymbolCount - sign1.SymbolCount;
            int headDiff = Math.Abs(sign1.HeadCount - sign2.HeadCount);
            int contactDiff = Math.Abs(sign1.ContactCount - sign2.ContactCount);

            // Swap arguments to ensure sign1.Length <= sign2.Length
            bool swapped = false;
            // After the swap sign1 is never longer than sign2, and countDiff holds the absolute
            // count difference. Every sign1 symbol then gets its own sign2 partner in
            // SearchMaxSim.
            if (countDiff < 0)
            {
                SFSign tmpSign = sign1;
                sign1 = sign2;
                sign2 = tmpSign;
                swapped = true;
                countDiff = -(countDiff);
            }
            // Example: counts 2 and 6 give countDiff 4, which returns zero before any pairing
            // work.
            if (countDiff > DiffLimit)
            {
                return Tuple.Create<Double, Double, Double>(0, 0, 0);
            }
            // The score table and the search read only the first SymbolCount entries of each
            // Symbols list.
            CreateSimTable(sign1, sign2);
            Used = new bool[sign2.SymbolCount];
            for (int i = 0; i < sign2.SymbolCount; i++)
            {
                Used[i] = false;
            }
            Comb = new int[sign1.SymbolCount];
            MaxComb = new int[sign1.SymbolCount];
            MaxSim = 0;
            // Starts the search at symbol 0; when it returns, MaxSim holds the best total.
            SearchMaxSim(0, sign1.SymbolCount, sign2.SymbolCount);
            // Average best pair score per symbol of the shorter sign. It stays 0 when no complete
            // pairing with all nonzero entries exists, or when the shorter sign has no counted symbols.
            double dblSim = (sign1.SymbolCount == 0) ? 0 : (double)MaxSim / sign1.SymbolCount;

            // Whichever way the swap went, this picks the SymbolCount of the instance the method
            // was called on.
            int swappedCount = (swapped) ? sign2.SymbolCount : sign1.SymbolCount;
            // Example: counts 2 and 3 give countDiff 1; if the calling sign has 2 symbols the
            // penalty is 110, and if it has 3 the penalty is 50.
            int diffPenalty = countDiff * ((swappedCount < 3) ? SymbolCountDiffPenalty1 : SymbolCountDiffPenalty2);
            dblSim -= diffPenalty;
            // When both signs have heads, an exact head match (distance 0) adds 80; otherwise 100
            // minus the distance is added.
            if (sign1.HeadCount > 0 && sign2.HeadCount > 0 && !allOthersAreHeads)
            {
                int headDist = MinimumHeadDiff(sign1, sign2);
                if (headDist == 0)
                {
                    dblSim += HeadBonus;
                }
                else
                {
                    dblSim += BonusSum - headDist;
                }
            }
            else if (sign1.ShoulderCount == 1 && sign1.HeadCount == 0 && sign2.HeadCount > 0 && sign2.ShoulderCount == 0 ||
                 sign2.ShoulderCount == 1 && sign2.HeadCount == 0 && sign1.HeadCount > 0 && sign1.ShoulderCount == 0)
            {
                // This applies when one sign has exactly one flat shoulder and no head, and the
                // other has a head but no shoulder.
                dblSim += HeadShoulderSim;
            }
            // Each head or contact that one sign has more than the other costs 20.
            dblSim -= (headDiff + contactDiff) * HeadContactDiffWeight;
            // Example: pair total 1800 over 2 symbols gives 900; minus 110 is 790; an exact head
            // match makes 870; one extra contact makes 850; this division gives 0.85, then 0.765
            // after the 0.9 weighting.
            dblSim /= 1000;
            if (dblSim < 0) { dblSim = 0; }
            else if (dblSim > 1) { dblSim = 1; }
            double similarity = dblSim;

            double movementDist = 0;

            // Calculate Movement similarity
            movementDist = sign1.MovementVector.SimialarityTo(sign2.MovementVector);
            // The movement similarity is weighted as is; it is not clamped here.
            movementDist *= MovementWeight;

            similarity *= (1.0 - MovementWeight);

            dblSim = (similarity + movementDist);

            return new Tuple<Double, Double, Double>(dblSim, similarity, movementDist);
        }

        /// <summary>
        /// Returns the smallest head-to-head distance. When both signs have exactly two heads, it
        /// instead returns the smaller total of the straight and crossed pairings. The caller only
        /// enters with heads on both sides, so the 99999 start is always replaced.
        /// </summary>
        private int MinimumHeadDiff(SFSign sign1, SFSign sign2)
        {
            int[,] headDiff = new int[sign1.HeadCount, sign2.HeadCount];
            int minDiff = 99999;
            for (int h1 = 0; h1 < sign1.HeadCount; h1++)
            {
                SFSymbol symbol1 = sign1.Heads[h1];
                for (int h2 = 0; h2 < sign2.HeadCount; h2++)
                {
                    SFSymbol symbol2 = sign2.Heads[h2];
                    int symbDist = symbol1.SimilarityToHeadSymbol(symbol2);
                    headDiff[h1, h2] = symbDist;
                    if (symbDist < minDiff)
                    {
                        minDiff = symbDist;
                    }
                }
            }
            // Example: distances [0,0]=5, [1,1]=7, [0,1]=2, [1,0]=20 give straight 12 and crossed
            // 22, so the result is 12 and not the single minimum of 2.
            if (sign1.HeadCount == 2 && sign2.HeadCount == 2)
            {
                int minDiffCorrespond = headDiff[0, 0] + headDiff[1, 1];
                int minDiffIncorrespond = headDiff[0, 1] + headDiff[1, 0];
                if (minDiffCorrespond < minDiffIncorrespond)
                {
                    minDiff = minDiffCorrespond;
                }
                else
                {
                    minDiff = minDiffIncorrespond;
                }
            }
            return minDiff;
        }

        /// <summary>
        /// Fills SimTable so the recursive search can read pair scores without recomputing them.
        /// </summary>
        private void CreateSimTable(SFSign sign1, SFSign sign2)
        {
            SimTable = new Int32[sign1.SymbolCount, sign2.SymbolCount];
            for (int i1 = 0; i1 < sign1.SymbolCount; i1++)
            {
                SFSymbol symbol1 = sign1.Symbols[i1];
                for (int i2 = 0; i2 < sign2.SymbolCount; i2++)
                {
                    SFSymbol symbol2 = sign2.Symbols[i2];
                    Int32 sim = symbol1.SimilarityTo(symbol2);
                    SimTable[i1, i2] = sim;
                }
            }
        }

        /// <summary>
        /// Backtracking search over every way to give each shorter-sign symbol a distinct
        /// longer-sign symbol. At each complete pairing it sums the table entries and keeps the
        /// largest total in MaxSim.
        /// </summary>
        private void SearchMaxSim(int index1, int count1, int count2)
        {
            // I have not thought with thread-safe in this global application.
            if (index1 < count1)
            {
                for (int i2 = 0; i2 < count2; i2++)
                {
                    // Pairs scoring zero are never used, so if some symbol has no nonzero partner
                    // left, no complete pairing is reached and MaxSim stays 0.
                    if (!Used[i2] && SimTable[index1, i2] != 0)
                    {
                        Used[i2] = true;
                        Comb[index1] = i2;
                        SearchMaxSim(index1 + 1, count1, count2);
                        // Frees the partner again so the other branches can use it.
                        Used[i2] = false;
                    }
                }
            }
            else
            {
                int sum = 0;
                for (int i = 0; i < count1; i++)
                {
                    sum += SimTable[i, Comb[i]];
                }
                // Only a strictly larger total replaces the best, so on a tie the first pairing
                // found is kept.
                if (sum > MaxSim)
                {
                    MaxSim = sum;
                    Comb.CopyTo(MaxComb, 0);
                }
            }
        }

        public void SetMovementVector()
        {
            this.MovementVector.SetVector(this);
        }

        /// <summary>
        /// Sorts symbols by Category into the lists, sets the counts from the list sizes, then
        /// rebuilds Symbols as hands, bodies, heads and others.
        /// </summary>
        public void ClassifySymbols()
        {
            HeadCount = 0;
            ContactCount = 0;
            HandCount = 0;
            BodyCount = 0;
            ShoulderCount = 0;
            OtherCount = 0;
            List<SFSymbol> others = new List<SFSymbol>();
            foreach (SFSymbol symbol in Symbols)
            {
                switch (symbol.Category)
                {
                    case 1:   // Hand shape
                        this.Hands.Add(symbol);
                        break;
                    case 2:   // Contact
                        // Only group 1 contacts are counted. Every category 2 symbol, counted or
                        // not, is left out of the rebuilt Symbols.
                        if (symbol.Group == 1)   // Hand-body contact
                        {
                            this.Contacts.Add(symbol);
                        }
                        break;
                    case 4:   // Head
                        this.Heads.Add(symbol);
                        break;
                    case 5:   // Body
                        this.Bodies.Add(symbol);
                        if (symbol.Group == 1 &&    // Flat shoulder
                            symbol.Symbol == 1 &&
                            symbol.Fill == 1 &&
                            symbol.Rotation == 1)
                        {
                            ShoulderCount++;
                        }
                        break;
                    default:
                        others.Add(symbol);
                        break;
                }
            }

            HandCount = this.Hands.Count;
            HeadCount = this.Heads.Count;
            BodyCount = this.Bodies.Count;
            ContactCount = this.Contacts.Count;
            OtherCount = others.Count;

            // Symbols is rebuilt so the hands and bodies come first, which is what the SymbolCount
            // prefix in SimilarityTo relies on.
            Symbols.Clear();
            this.Symbols.AddRange(this.Hands);
            if (this.BodyCount > 0)
            {
                this.Symbols.AddRange(this.Bodies);
            }
            if (this.HeadCount > 0)
            {
                this.Symbols.AddRange(this.Heads);
            }
            if (this.OtherCount > 0)
            {
                this.Symbols.AddRange(others);
            }
        }

        /// <summary>
        /// Moves every head symbol (category 4) to the end of Symbols by swapping, scanning from
        /// the back. The order of the other symbols can change. HeadCount is recounted,
        /// ContactCount is reset to 0, and SymbolCount becomes the number of non-head symbols.
        /// </summary>
        private void MoveHeadsBackword()
        {
            HeadCount = 0;
            ContactCount = 0;
            int end = Symbols.Count - 1;
            for (int i = end; i >= 0; i--)
            {
                SFSymbol s = Symbols[i];
                if (s.Category == 4)   // Head
                {
                    HeadCount++;
                    // Swaps the head into the last free slot; the slots after end already hold
                    // heads.
                    if (i != end)
                    {
                        SFSymbol tmp = Symbols[i];
                        Symbols[i] = Symbols[end];
                        Symbols[end] = tmp;
                    }
                    end--;
                }
            }
            SymbolCount = Symbols.Count - this.HeadCount;
        }

        private List<SFSymbol> FindHandSymbols()
        {
            List<SFSymbol> handList = new List<SFSymbol>();
            foreach (SFSymbol symbol in Symbols)
            {
                if (symbol.Category == 1)   // Hand shape
                {
                    handList.Add(symbol);
                }
            }
            return handList;
        }

        /// <summary>
        /// Collects finger movement symbols (category 2, group 2), which the squeeze-to-fist pass
        /// looks for.
        /// </summary>
        private List<SFSymbol> FindFingerMovements()
        {
            List<SFSymbol> fingerList = new List<SFSymbol>();
            foreach (SFSymbol symbol in Symbols)
            {
                if (symbol.Category == 2 && symbol.Group == 2)  // Movement
                {
                    fingerList.Add(symbol);
                }
            }
            return fingerList;
        }

        /// <summary>
        /// Returns the list positions of flat shoulder symbols, in ascending order.
        /// </summary>
        private List<int> FindShoulderSymbols()
        {
            List<int> shoulderIndex = new List<int>();
            for (int i = 0; i < Symbols.Count; i++)
            {
                if (Symbols[i].IsFlatShoulder())
                {
                    shoulderIndex.Add(i);
                }
            }
            return shoulderIndex;
        }

        /// <summary>
        /// True when every hand is at least 15 units below the shoulder in Y and its X is within
        /// [shoulder X, shoulder X + 40]. Example: shoulder (100,200) with hand (120,220) passes,
        /// but hand (120,210) fails the Y test.
        /// </summary>
        private bool IsNeutralPosition(int shoulderIndex, List<SFSymbol> hands)
        {
            SFSymbol s = Symbols[shoulderIndex];
            bool result = true;
            foreach (SFSymbol h in hands)
            {
                if (h.Y < s.Y + 15)
                {
                    result = false;
                    break;
                }
                if (h.X < s.X || h.X > s.X + 40)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes all flat shoulder symbols when the sign has hands and every hand sits in the
        /// neutral space below the chosen shoulder.
        /// </summary>
        public void TryToRemoveShoulderSymbol()
        {
            List<int> shoulderIndex = FindShoulderSymbols();
            if (shoulderIndex.Count < 1) { return; }
            List<SFSymbol> handList = FindHandSymbols();
            if (handList.Count == 0) { return; }

            int removeIndex = shoulderIndex[0];
            // Only the first two shoulders are compared, and the one with the smaller Y is chosen.
            if (shoulderIndex.Count > 1 && Symbols[shoulderIndex[1]].Y < Symbols[shoulderIndex[0]].Y)
            {
                removeIndex = shoulderIndex[1];
            }

            if (IsNeutralPosition(removeIndex, handList))
            {
                // Removing from the highest index down keeps the lower stored indexes valid.
                for (int i = shoulderIndex.Count - 1; i >= 0; i--)
                {
                    this.Symbols.RemoveAt(shoulderIndex[i]);
                }
            }
        }

        /// <summary>
        /// When the sign has exactly one hand and one finger movement close together, the movement
        /// is replaced by a fist hand shape, and the original hand stays.
        /// </summary>
        public void TryToReplaceSqueezeWithFist()
        {
            List<SFSymbol> handList = FindHandSymbols();
            List<SFSymbol> fingerList = FindFingerMovements();
            if (handList.Count != 1 || fingerList.Count != 1)
            {
                return;
            }
            SFSymbol handSym = handList[0];
            SFSymbol fingerSym = fingerList[0];
            // Only finger movement symbols numbered 2 or lower qualify.
            if (fingerSym.Symbol > 2)
            {
                return;
            }
            // The hand must be in group 5 with a symbol number of 2 or lower, exactly 7, or from
            // 15 to 26.
            if (handSym.Group != 5 ||
                handSym.Symbol > 2 && handSym.Symbol != 7 && (handSym.Symbol < 15 || handSym.Symbol > 26))
            {
                return;
            }
            // The hand and the movement must be less than 50 apart.
            if (handSym.DistanceTo(fingerSym) >= 50)
            {
                return;
            }
            this.Symbols.Remove(fingerSym);
            SFSymbol newSym = new SFSymbol();
            // The fist is placed 5 units right of and 40 units below the hand and takes the hand's
            // Hand value.
            newSym.X = (short)(handSym.X + 5);
            newSym.Y = (short)(handSym.Y + 40);
            newSym.Category = 1;    // Hand shape
            newSym.Group = 10;
            newSym.Symbol = 15;     // Fist
            newSym.Variation = 1;
            newSym.Fill = 1;
            newSym.Rotation = 1;
            newSym.Hand = handSym.Hand;
            this.Symbols.Add(newSym);
        }

        // Action for two-handed signs.
        // Find redundancy between:
        // Hand at Palm or Wrist location and contact of finger to palm or wrist
        // Intended for reversing altering of path movement
        private int RedundantHandIndex()
        {
            // Returns the Symbols index of the hand to drop, or -1 when no redundancy is found.
            int result = -1;
            SFSymbol? contactSym = null;
            int contactCount = 0;
            foreach (SFSymbol symb in Symbols)
            {
                // Counts contact symbols in groups 3 to 9. Exactly one is allowed, and it must
                // have Fill 1.
                if (symb.Category == 2 && (symb.Group >= 3 && symb.Group <= 9))
                {
                    contactCount += 1;
                    if (symb.Fill == 1)    // Contact at the Palm or Wrist location: must be a (modified) weak hand
                    {
                        contactSym = symb;
                    }
                }
            }
            if (contactSym == null || contactCount != 1)
            {
                return result;
            }

            int handIndex = -1;
            SFSymbol? handSym = null;
            int matchHandIndex = -1;
            SFSymbol? matchHandSym = null;
            bool sameAbsRealNumber = true;
            for (int i = 0; i < Symbols.Count; i++)
            {
                SFSymbol s = Symbols[i];
                // Hand shapes with Rotation 9 or more are skipped; the first remaining one becomes
                // handSym.
                if (s.Category != 1 || s.Rotation >= 9)
                {
                    continue;
                }
                // This symbol may be a (modified) weak hand: Category 1, Rotation 0-8, in the middle of variations
                if (!handSym.HasValue) 
                {
                    handIndex = i;
                    handSym = s;
                }
                else if (s.Group == handSym.Value.Group &&
                    s.Symbol == handSym.Value.Symbol &&
                    s.Variation == handSym.Value.Variation &&
                    s.Fill == handSym.Value.Fill)
                {
                    // The first later hand with the same Group, Symbol, Variation and Fill becomes
                    // the match, and the scan stops.
                    matchHandIndex = i;
                    matchHandSym = s;
                    sameAbsRealNumber = (s.Fill == handSym.Value.Fill); // To exclude the case "Redundant Strong Hand Drop"
                    break;
                }
            }
            if (matchHandSym == null)
            {
                return result;
            }

            // The contact must lie strictly between the two hands on the axis named in each case.
            // With sameAbsRealNumber true, rotations 1, 2, 8, 9, 10 and 16 drop the hand with the
            // smaller Y, rotations 4, 5, 6, 12, 13 and 14 drop the larger Y, rotations 3 and 15
            // drop the smaller X, and rotations 7 and 11 drop the larger X.
            switch (contactSym.Value.Rotation)
            {
                case 1:   // Tip of Index to Tip of Thumb
                case 2:   // Tip of Thumb to Tip of Index
                case 8:   // Index inside Thumb
                case 9:   // Thumb inside Index
                case 10:  // Index over Thumb
                case 16:  // Thumb over Index
                    // Vertical flipping
                    if (handSym.Value.Y < matchHandSym.Value.Y)
                    {
                        // Example: hand Y 100, match Y 160, contact Y 130 returns handIndex; a
                        // contact Y of 170 leaves the result at -1.
                        if (handSym.Value.Y < contactSym.Value.Y && contactSym.Value.Y < matchHandSym.Value.Y)
                        {
                            result = (sameAbsRealNumber) ? handIndex : matchHandIndex;
                        }
                    }
                    else
                    {
                        if (matchHandSym.Value.Y < contactSym.Value.Y && contactSym.Value.Y < handSym.Value.Y)
                        {
                            result = (sameAbsRealNumber) ? matchHandIndex : handIndex;
                        }
                    }
                    break;
                case 4:   // Tip of Index to Base of Thumb
                case 5:   // Base of Thumb to Tip of Index
                case 6:   // Tip of Index across other hand
                case 12:  // Tip of Index Palm-Dn
                case 13:  // Base of Thumb Palm-Up
                case 14:  // Tip of Index in other hand
                    // Vertical flipping
                    if (handSym.Value.Y < matchHandSym.Value.Y)
                    {
                        if (handSym.Value.Y < contactSym.Value.Y && contactSym.Value.Y < matchHandSym.Value.Y)
                        {
                            result = (sameAbsRealNumber) ? matchHandIndex : handIndex;
                        }
                    }
                    else
                    {
                        if (matchHandSym.Value.Y < contactSym.Value.Y && contactSym.Value.Y < handSym.Value.Y)
                        {
                            result = (sameAbsRealNumber) ? handIndex : matchHandIndex;
                        }
                    }
                    break;
                case 3:   // Tip of Thumb to Base of Index
                case 15:  // Tip of Thumb across other hand
                    // Horizontal flipping
                    if (handSym.Value.X < matchHandSym.Value.X)
                    {
                        if (handSym.Value.X < contactSym.Value.X && contactSym.Value.X < matchHandSym.Value.X)
                        {
                            result = (sameAbsRealNumber) ? handIndex : matchHandIndex;
                        }
                    }
                    else
                    {
                        if (matchHandSym.Value.X < contactSym.Value.X && contactSym.Value.X < handSym.Value.X)
                        {
                            result = (sameAbsRealNumber) ? matchHandIndex : handIndex;
                        }
                    }
                    break;
                case 7:   // Index across Base of Thumb - Palms Up
                case 11:  // Index across Base of Thumb
                    // Horizontal flipping
                    if (handSym.Value.X < matchHandSym.Value.X)
                    {
                        if (handSym.Value.X < contactSym.Value.X && contactSym.Value.X < matchHandSym.Value.X)
                        {
                            result = (sameAbsRealNumber) ? matchHandIndex : handIndex;
                        }
                    }
                    else
                    {
                        if (matchHandSym.Value.X < contactSym.Value.X && contactSym.Value.X < handSym.Value.X)
                        {
                            result = (sameAbsRealNumber) ? handIndex : matchHandIndex;
                        }
                    }
                    break;
                default:  // Contact on another hand part, something is wrong
                    break;
            }
            return result;
        }

        /// <summary>
        /// Removes one hand symbol when RedundantHandIndex finds one; otherwise Symbols is left
        /// unchanged.
        /// </summary>
        public void TryRemoveRedundantHand()
        {
            int rIndex = RedundantHandIndex();
            if (rIndex < 0)
            {
                return;
            }
            // This runs before ClassifySymbols, so the removed hand is never counted.
            this.Symbols.RemoveAt(rIndex);
        }
    }
}
