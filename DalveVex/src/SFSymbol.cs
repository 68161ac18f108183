//  ---------------- SIGNWRITING SYMBOL GROUPS AND SUBGROUPS ----------------

using System;
using System.Collections.Generic;

namespace DalveVex
{
    struct SFSymbol
    {
        //
        // SIGNWRITING SYMBOL GROUPS AND SUBGROUPS
        //

        private const int SimMax = 1000;
        private const int SimMin = 0;
        private const int SimTiny = 10;
        private const int SimHeadFace = 850;
        private const int SimHeadShoulder = 900;

        private const int DiffSimilarHands = 30;
        private const int DiffRatherSimilarHands = 40;
        private const int DiffSameSubgroupHand = 40;
        private const int DiffGroup = 180;
        private const int DiffGroupHands = 200;
        private const int DiffGroupArrows = 220;
        private const int DiffSymbol = 90;
        private const int DiffSymbolArms = 50;
        private const int DiffSymbolDynamics = 150;
        private const int DiffVariationOfSameSymbols = 30;
        private const int DiffVariation = 70;
        private const int DiffVariationArms = 30;
        private const int DiffLengthArrow = 5;
        private const int DiffFillArrows = 250;
        private const int DiffFillHandHeadFace = 100;
        private const int DiffHandFill = 100;
        private const int DiffFill = 50;
        private const int DiffRotationArrows = 120;
        private const int DiffRotationHandHeadFaceBody = 70;
        private const int DiffRotation = 30;

        public short X;
        public short Y;

        public short Width;
        public short Height;

        public byte Category;
        public byte Group;
        public byte Symbol;
        public byte Variation;
        public byte Fill;
        public byte Rotation;
        public byte Hand;

        private int _serialBaseSymbolNumber;
        /// <summary>
        /// This flag is static, so setting it changes position scoring for every symbol in the
        /// process at once.
        /// </summary>
        public static bool IgnoreSymbolLocation = false;

        /// <summary>
        /// The casts to short and byte truncate without checking, so values outside those ranges
        /// wrap around. The serial cache starts at 0, which means "not computed yet".
        /// </summary>
        public SFSymbol(ISWA iswa)
        {
            X = (short)iswa.Left;
            Y = (short)iswa.Top;

            Width = (short)iswa.Width;
            Height = (short)iswa.Height;

            Category = (byte)iswa.Category;
            Group = (byte)iswa.Group;
            Symbol = (byte)iswa.Symbol;
            Variation = (byte)iswa.Variation;
            Fill = (byte)iswa.Fill;
            Rotation = (byte)iswa.Rotation;
            Hand = (byte)iswa.Hand;

            _serialBaseSymbolNumber = 0;
        }

        public int SerialBaseSymbol
        {
            get
            {
                // The value is computed lazily, and 0 or less means "not computed yet". A result
                // of 0 or below is therefore recomputed on every read. Because SFSymbol is a
                // struct, the cache is stored only in the copy the getter runs on.
                if (_serialBaseSymbolNumber <= 0)
                {
                    // This symbol is pinned to 700, which HandshapeSubGroups places in the So-So
                    // subgroup 61.
                    if (Category == 1 && Group == 6 && Symbol == 31)
                    {
                        // Symbol 31 is missing in the list, because S1f7f and Sf7f0 and Sf7f1 and Sf7f2 are all on the SignBank
                        _serialBaseSymbolNumber = 700;
                    }
                    else if (Category == 7 && Group == 1 && Symbol >= 4)
                    {
                        // Category 7 is reserved for Punctuation marks. 
                        // The Punctuation marks are stored in Symbol Group 1, Symbol 4, 5, 6 and Symbol Number 701, 702, 703 
                        _serialBaseSymbolNumber = 697 + Symbol;
                    }
                    else
                    {
                        _serialBaseSymbolNumber = SSS.SerialBaseSymbol(Category, Group, Symbol, Variation);
                    }
                }
                return _serialBaseSymbolNumber;
            }
        }

        public bool IsNeutralFace()
        {
            return NeutralFaces.Contains(SerialBaseSymbol);
        }

        /// <summary>
        /// A facial expression is any head symbol outside the eyebrow group whose base serial is
        /// not in NeutralFaces.
        /// </summary>
        public bool IsFacialExpression()
        {
            return Category == 4 && Group != 1 && !NeutralFaces.Contains(SerialBaseSymbol);
        }

        /// <summary>
        /// The subgroup is the unit that comparisons treat as "the same kind". Hands use the
        /// handshape table and fall back to Group when not listed. Movements use the movement table
        /// and fall back to 0, so any two unlisted movements count as the same subgroup. Heads use
        /// HeadGroup, and space symbols use Group. Any other category, or a serial of 0 or less,
        /// gives 0.
        /// </summary>
        public int SubGroup
        {
            get
            {
                int serialBaseSymbol = SerialBaseSymbol;
                if (serialBaseSymbol <= 0)
                {
                    return 0;
                }

                int GroupOrSubGroup = 0;
                switch (Category)
                {
                    case 1:
                        if (!HandshapeSubGroups.TryGetValue(serialBaseSymbol, out GroupOrSubGroup))
                        {
                            GroupOrSubGroup = Group;
                        }
                        break;
                    case 2:
                        if (!MovementSubGroups.TryGetValue(serialBaseSymbol, out GroupOrSubGroup))
                        {
                            GroupOrSubGroup = 0;
                        }
                        break;
                    case 4:
                        GroupOrSubGroup = HeadGroup;
                        break;
                    case 5:
                        GroupOrSubGroup = Group;
                        break;
                }

                return GroupOrSubGroup;
            }
        }

        /// <summary>
        /// Splits head symbols into subgroups 0 to 17 by Group and by ranges of Symbol. Subgroup 0
        /// is shared on purpose by unopened eyes, crossed eyes and the neutral face (Group 4,
        /// Symbol 1, Variation 1), so these score as the same subgroup. Any non-head symbol also
        /// returns 0.
        /// </summary>
        public int HeadGroup
        {
            get
            {
                int HeadSubGroup = 0;
                if (Category == 4)
                {
                    switch (Group)
                    {
                        case 1: //Eye Brow Head Group (eye brow that look like a fold)
                            if (Symbol <= 1)
                            {
                                // Fill 1 together with rotation 1 selects the unopened-eyes form.
                                // Every other fill/rotation pair of symbols 0 and 1 counts as
                                // opened eyes.
                                if (Fill == 1 && Rotation == 1)
                                {
                                    HeadSubGroup = 0; //Eyes unopened  
                                }
                                else
                                {
                                    HeadSubGroup = 1; //Eyes opened
                                }
                            }
                            else if (Symbol <= 2)
                            {
                                HeadSubGroup = 0;    //Eyes Cross
                            }
                            else if (Symbol <= 8)
                            {
                                HeadSubGroup = 3;    //Open mouth
                            }
                            else if (Symbol <= 9)
                            {
                                HeadSubGroup = 4;    //Tooth
                            }
                            else
                            {
                                HeadSubGroup = 5;    //Nostril
                            }

                            break;
                        case 2: //Ear Group
                            if (Symbol <= 3)
                            {
                                HeadSubGroup = 6;    //Outer Ear
                            }
                            else if (Symbol <= 6)
                            {
                                HeadSubGroup = 7; //movements
                            }
                            else
                            {
                                HeadSubGroup = 8;    //Muscle
                            }

                            break;
                        case 3:
                            if (Symbol <= 2)
                            {
                                HeadSubGroup = 9;    //Hair
                            }
                            else if (Symbol <= 3)
                            {
                                HeadSubGroup = 10;   // Haircut
                            }
                            else
                            {
                                HeadSubGroup = 11;    //Hairypart, Beard Lines
                            }

                            break;
                        case 4:
                            HeadSubGroup = 12;
                            // Only Symbol 1, Variation 1 moves to subgroup 0. Every other symbol
                            // in group 4 stays in subgroup 12.
                            if (Symbol == 1 && Variation == 1)
                            {
                                HeadSubGroup = 0; // Neutral Faces are in sub group 0 because of similarity comparisons
                            }
                            break;
                        case 5:
                        {
                            if (Symbol <= 4)
                                HeadSubGroup = 13; // Two Horizontal Lines
                            else if (Symbol <= 8)
                                HeadSubGroup = 14; // Two Vertical Lines
                            else if (Symbol <= 10)
                                HeadSubGroup = 15; // Two Dots
                            else if (Symbol <= 11)
                                HeadSubGroup = 16; // Head Tilts
                            else
                                HeadSubGroup = 17; // Shoulder Line
                            break;
                        }

                    } // Switch Group
                }

                return HeadSubGroup;
            }
        }


        /// <summary>
        /// Unlike SimilarityTo, this returns a difference: 0 means identical, and larger means less
        /// alike. Only the first mismatch found counts, in this order: head group 30, base symbol
        /// 5, variation 10, rotation 5, fill 5.
        /// </summary>
        public int SimilarityToHeadSymbol(SFSymbol sym)
        {
            int Similarity = 0;

            if (this.HeadGroup != sym.HeadGroup)
            {
                Similarity = 30;
            }
            else if (this.SerialBaseSymbol != sym.SerialBaseSymbol)
            {
                Similarity = 5;
            }
            else if (this.Variation != sym.Variation)
            {
                Similarity = SimTiny;
            }
            else if (this.Rotation != sym.Rotation)
            {
                Similarity = 5;
            }
            else if (this.Fill != sym.Fill)
            {
                Similarity = 5;
            }
            return Similarity;
        }

        /// <summary>
        /// Returns true as soon as one head symbol is found that is not a positional head. An empty
        /// list returns false, and symbols outside category 4 are ignored.
        /// </summary>
        public static bool ContainsNMSFace(List<SFSymbol> headSymbols)
        {
            var containsNMSFace = false;
            // If any of the Signwriting Signs contains a NMS Face, then it will have to have a Head Shoulder pairs
            foreach (var headSymbol in headSymbols)
            {
                if (headSymbol.Category == 4 /* CatHead */ && !headSymbol.IsPositionalHead())
                {
                    containsNMSFace = true;
                    break;
                }
            }

            return containsNMSFace;
        }

        /// <summary>
        /// Only eyebrow-group head symbols with Symbol 2 or less count as positional. This test
        /// does not consult the PositionalHeads set.
        /// </summary>
        public bool IsPositionalHead()
        {
            var isPositionalHead = false;

            if (Category == 4 /* CatHead */ && Group == 1 /* CatHeadGrpEyeBrow */ && Symbol <= 2)
            {
                isPositionalHead = true;
            }

            return isPositionalHead;
        }


        /// <summary>
        /// Scores two symbols from 0 to 1000, where 1000 means no difference. Symbols of different
        /// categories score 0, except a head against a shoulder line, which scores 900 because the
        /// two are usually drawn as a pair. Within a category the score starts at 1000 and each
        /// kind of difference subtracts its own fixed amount.
        /// </summary>
        public int SimilarityTo(SFSymbol sym)
        {
            int Similarity = SimMax;
            int GroupPenalty = 0;

            /* first compare categories, the main abstraction of signs  (hand, movement, dynamics...) */
            if (Category != sym.Category)
            {
                if ((Category == 4 /* CatHead */ && sym.IsShoulder())
                    || (IsShoulder() && sym.Category == 4 /* CatHead */))
                {
                    Similarity = SimHeadShoulder;
                }
                else
                {
                    Similarity = 0;
                }
            }
            else /* compare symbols in subGroups */
            {
                switch (Category)
                {
                    case 1 /* CatHand */:
                        Similarity = SimilarityBetweenHandSymbols(this, sym);
                        break;
                    case 2 /* CatMovement */:
                        Similarity = SimilarityBetweenMovementSymbols(this, sym);
                        break;
                    case 4 /* CatHead */:
                        Similarity = SimilarityBetweenHeadSymbols(this, sym);
                        break;
                    default:
                        Similarity = SimilarityBetweenOtherSymbols(this, sym);
                        break;
                }

                // Movement arrows are compared by shape only, so their position never costs
                // anything. For all other categories, a penalty that grows with the distance
                // between the two symbols is subtracted. The result never goes below 10, so two
                // matching symbols that sit far apart still rank above a category mismatch, which
                // scores 0. Example: a hand scoring 1000 placed 25 units away loses 15 and scores
                // 985. If the penalty is 1200, the score becomes 10.
                if (Category != 2 /* CatMovement */ && !IgnoreSymbolLocation)
                {
                    var penalty = DistancePenalty(DistanceTo(sym));
                    if (Similarity - penalty >= SimTiny)
                    {
                        Similarity -= penalty;
                    }
                    else
                    {
                        Similarity = SimTiny;
                    }
                }
            } //else

            return Similarity;
        }

        // The tolerance epsilon and weight set here has the greatest
        // effect on results in the whole algorithm. The smaller the
        // epsilon, the better - about 10 is good. The weight should
        // be carefully chosen so that enough resolution is achieved
        // on similarity, when comparing symbols that are far apart
        // ie. in the case of a signing space containing one handshape
        // with one head in the top left corner and another handshape
        // with another head in the center bottom, while comparing one
        // signwriting string to two signwriting strings.
        const double DistanceEpsilon = 10; // margin of error in translation
        const double DistanceWeight = 1.0; // weight of effect of distance on results

        /// <summary>
        /// Distances up to 10 cost nothing. Beyond that, each unit costs one point, and the result
        /// is truncated to an int. Example: 10 gives 0, 10.9 gives 0, 25 gives 15, 60 gives 50. A
        /// distance of 0 or a negative value gives 0.
        /// </summary>
        public static int DistancePenalty(double distance)
        {
            var penalty = 0;

            // All distances contain an error margin of epsilon,
            // to accommodate free-hand drawing differences
            if (distance > DistanceEpsilon)
            {
                penalty = (int)(DistanceWeight * (distance - DistanceEpsilon));
            }

            return penalty;
        }

        /// <summary>
        /// Measures the Euclidean distance between the X,Y anchors only; Width and Height play no
        /// part. Example: anchors at (0,0) and (30,40) are 50 apart, which costs a penalty of 40.
        /// </summary>
        public double DistanceTo(SFSymbol sym)
        {
            // The subtraction is done in int after the shorts are widened, so it cannot overflow
            // before the conversion to double.
            double H = sym.X - this.X;
            double V = sym.Y - this.Y;
            return Math.Sqrt((H * H) + (V * V));
        }

        /* compare hand symbols as only same category symbols compared with each other */
        private bool IsSimilarHandWith(SFSymbol sym)
        {
            var isSimilarHands = false;

            var se1 = this.SerialBaseSymbol;
            var se2 = sym.SerialBaseSymbol;

            if (SimilarHandGroups.TryGetValue(se1, out int hg) &&
                SimilarHandGroups.TryGetValue(se2, out int hg2))
            {
                isSimilarHands = hg == hg2;
            }

            return isSimilarHands;
        }

        private bool IsRatherSimilarHandWith(SFSymbol sym)
        {
            var isSimilarHands = false;

            var se1 = this.SerialBaseSymbol;
            var se2 = sym.SerialBaseSymbol;

            if (RatherSimilarHandGroups.TryGetValue(se1, out int hg) &&
                RatherSimilarHandGroups.TryGetValue(se2, out int hg2))
            {
                isSimilarHands = hg == hg2;
            }

            return isSimilarHands;
        }

        /*
         * The "o" hand (S10000) is similar to the fist-opposable thumb (S14214),
                  with rotation and fill ignored in the search comparison
                  E.g. S1421j is a match for S14214, without the "j" being counted as a difference.
         * The "i" hand (S10200) is similar to the upright turned index finger (S10010),
                  with rotation and fill ignored in the search comparison
         */
        private int SimilarityBetweenHandSymbols(SFSymbol sym1, SFSymbol sym2)
        {
            // Non-hand input scores 0. SimilarityTo only calls this when both symbols are hands,
            // so this guard matters only for other callers.
            if (sym1.Category != 1 /* CatHand */ || sym2.Category != 1 /* CatHand */)
            {
                return 0;
            }

            int similarity = SimMax;

            /* within-hand-category comparison of hand symbols */
            if (sym1.Group != sym2.Group || sym1.Symbol != sym2.Symbol)
            {
                if (sym1.IsSimilarHandWith(sym2))
                {
                    similarity -= DiffSimilarHands;
                }
                else if (sym1.IsRatherSimilarHandWith(sym2))
                {
                    similarity -= DiffRatherSimilarHands;
                }
                else if (sym1.SubGroup == sym2.SubGroup)
                {
                    similarity -= DiffSameSubgroupHand;
                }
                else
                {
                    similarity -= DiffGroupHands;
                }
            }

            // Fill and rotation are charged only when the pairs are not equivalent under
            // fillAndRotation. The lowest possible hand score is 1000 - 200 - 100 - 70 = 630.
            if (!sym1.HasSameFillAndRotationWith(sym2))
            {
                if (sym1.Fill != sym2.Fill)
                {
                    var fillTreatedAsSimilar = false;
                    // The shape test has to pass first. Otherwise the similar-hand group would not
                    // be the same for both symbols, and the fill exemption would not apply.
                    if (sym1.IsSimilarHandWith(sym2) && SimilarHandGroups.ContainsKey(sym1.SerialBaseSymbol))
                    {
                        var group = SimilarHandGroups[sym1.SerialBaseSymbol];
                        // Treat Hand with Thumb In and Hand with Thumb Out Group as Similar (Symbol 28420 and 28430)
                        // SimilarHandGroups[SerialSymbol] == 0     - Fist
                        // SimilarHandGroups[SerialSymbol] == 46    - Thumb-only Hand
                        if (@group == 0 || @group == 46)
                        {
                            if (sym1.Fill <= 3 && sym2.Fill <= 3)
                            {
                                if (sym1.Fill == 2 || sym2.Fill == 2)
                                {
                                    fillTreatedAsSimilar = true;
                                }
                            }
                        }
                    }

                    if (fillTreatedAsSimilar)
                    {
                        similarity -= DiffSimilarHands;
                    }
                    else
                    {
                        similarity -= DiffHandFill;
                    }
                }

                if (sym1.Rotation != sym2.Rotation)
                {
                    similarity -= DiffRotationHandHeadFaceBody;
                }
            }

            return similarity;
        }

        /// <summary>
        /// Both parameters are value copies, so the arrow normalization below changes only these
        /// locals and never the caller's symbols.
        /// </summary>
        private int SimilarityBetweenMovementSymbols(SFSymbol sym1, SFSymbol sym2)
        {
            if (sym1.Category != sym2.Category || sym2.Category != 2 /* CatMovement */)
            {
                return 0;
            }

            int similarity = SimMax;

            // The normalization must run before the comparisons. It moves qualifying group 5
            // arrows into group 3, so they compare as group 3 arrows. It uses the same symbol and
            // variation list as IsIdenticalArrowWith.
            sym1.NormalizeArrow();
            sym2.NormalizeArrow();

            /* within-move-category comparison of move symbols */
            if (sym1.SubGroup != sym2.SubGroup)
            {
                // A subgroup mismatch costs 220 when either arrow has Group above 2, and 180
                // otherwise.
                if (sym1.Group > 2 || sym2.Group > 2)
                {
                    similarity -= DiffGroupArrows;
                }
                else
                {
                    similarity -= DiffGroup;
                }
            }

            if (sym1.Symbol != sym2.Symbol)
            {
                similarity -= DiffSymbol;
            }

            if (sym1.Variation != sym2.Variation)
            {
                if (sym1.Symbol != sym2.Symbol)
                {
                    similarity -= DiffVariation;
                }
                else
                {
                    // In groups 3 and 5, some variations of the same symbol differ only in arrow
                    // length, so they cost 5 instead of 30. Those are symbol 1 with variations
                    // below 5, and symbols 7 and up with variations below 4. Example: symbol 1
                    // with variation 1 against variation 4 costs 5.
                    if (sym1.Group == 3 || sym1.Group == 5)
                    {
                        if ((sym1.Symbol == 1 && sym1.Variation < 5 && sym2.Variation < 5)
                            || (sym1.Symbol >= 7 && sym1.Variation < 4 && sym2.Variation < 4))
                        {
                            similarity -= DiffLengthArrow;
                        }
                        else
                        {
                            similarity -= DiffVariationOfSameSymbols;
                        }
                    }
                    else
                    {
                        similarity -= DiffVariationOfSameSymbols;
                    }
                }
            }

            // Fill and rotation are charged only within the same subgroup, and only when Group is
            // above 2. Example score: 1000 - 90 - 70 - 250 - 120 = 470 in the worst same-subgroup
            // case, while a subgroup mismatch bottoms out at 1000 - 220 - 90 - 70 = 620.
            if (sym1.SubGroup == sym2.SubGroup && sym1.Group > 2)
            {
                if (sym1.Fill != sym2.Fill)
                {
                    // Another assessment deduction if the fills are different
                    similarity -= DiffFillArrows;
                }

                if (sym1.Rotation != sym2.Rotation)
                {
                    // Assessment deduction if the rotations are different
                    if (sym1.Group < 10)
                    {
                        similarity -= DiffRotationArrows;
                    }
                    else
                    {
                        similarity -= DiffRotation;
                    }
                }
            }

            return similarity;
        }

        private int SimilarityBetweenHeadSymbols(SFSymbol sym1, SFSymbol sym2)
        {
            int similarity = SimMax;

            if (sym1.Category != sym2.Category || sym2.Category != 4 /* CatHead */)
            {
                return 0;
            }

            /* within-head-category comparison of head symbols */
            if (sym1.SubGroup == sym2.SubGroup)
            {
                if (sym1.Symbol != sym2.Symbol || sym1.Variation != sym2.Variation || sym1.Fill != sym2.Fill || sym1.Rotation != sym2.Rotation)
                {
                    similarity -= 10;
                }
            }
            else
            {
                if (!sym1.IsFacialExpression() && !sym2.IsFacialExpression())
                {
                    /* if neither is a facial expression */
                    similarity -= 30;
                }
                else
                {
                    /* if at least one is a facial expression */
                    if (sym1.Group == sym2.Group)
                    {
                        /* if group is the same */
                        similarity -= DiffGroupHands;
                    }
                    else
                    {
                        similarity -= SimMax / 2;
                    }
                }
            } //else

            return similarity;
        }


        /// <summary>
        /// Scores symbols of the remaining categories. The guard returns 0 when both categories are
        /// 4 or lower.
        /// </summary>
        private int SimilarityBetweenOtherSymbols(SFSymbol sym1, SFSymbol sym2)
        {
            int similarity = SimMax;

            // for comparison of Other Symbols, at least one must be from the Other Categories
            if (sym1.Category <= 4 && sym2.Category <= 4)
            {
                return 0;
            }

            if (sym1.Group != sym2.Group)
            {
                similarity -= DiffGroup;
            }

            if (sym1.Symbol != sym2.Symbol)
            {
                if (sym1.Category == 3)
                {
                    /* dynamics */
                    similarity -= DiffSymbolDynamics;
                }
                else if (sym1.IsArm() && sym2.IsArm())
                {
                    /* arms symbols */
                    similarity -= DiffSymbolArms;
                }
                else
                {
                    similarity -= DiffSymbol;
                }
            }

            // For arm symbols (space group 2), a variation difference costs 30 no matter whether
            // the symbols match. For other symbols it costs 70 when the symbols also differ, and
            // 30 when they are the same.
            if (sym1.Variation != sym2.Variation)
            {
                if (sym1.IsArm() && sym2.IsArm())
                {
                    /* arms symbols */
                    similarity -= DiffVariationArms;
                }
                else
                {
                    if (sym1.Symbol != sym2.Symbol)
                    {
                        similarity -= DiffVariation;
                    }
                    else
                    {
                        similarity -= DiffVariationOfSameSymbols;
                    }
                }
            }

            return similarity;
        }

        private bool IsHead()
        {
            return Category == 4 /* CatHead */ &&
                Group == 1 /* CatHeadGrpEyeBrow */ && Symbol == 1 /* SymHeadFace */;
        }

        /// <summary>
        /// Only the flat shoulder-line symbol counts here, in any variation, fill or rotation. It
        /// is the partner that earns the 900 head/shoulder score.
        /// </summary>
        private bool IsShoulder()
        {
            return Category == 5 /* CatSpace */ &&
                Group == 1 /* CatSpaceGrpShoulder */ && Symbol == 1 /* SymShoulderLine */;
        }

        public bool IsFlatShoulder()
        {
            return Category == 5 /* CatSpace */ &&
                Group == 1 /* CatSpaceGrpShoulder */ && Symbol == 1 /* SymShoulderLine */ &&
                Variation == 1 /* VarShoulderLineFlat */ && Fill == 1 /* FillShoulderLine */ && Rotation == 1 /* RotShoulderLine */;
        }

        private bool IsArm()
        {
            return Category == 5 /* CatSpace */ && Group == 2 /* CatSpaceGrpArm */;
        }

        /// <summary>
        /// Returns true when two hand symbols share fill and rotation, or when their pairs are
        /// listed as equivalent in fillAndRotation. It always returns false if either symbol is not
        /// a hand.
        /// </summary>
        private bool HasSameFillAndRotationWith(SFSymbol sym)
        {
            var hasSameFillAndRotation = false;

            if (Category != 1 /* CatHand */ || sym.Category != 1 /* CatHand */)
            {
                hasSameFillAndRotation = false;
            }
            else if (Fill == sym.Fill && Rotation == sym.Rotation)
            {
                hasSameFillAndRotation = true;
            }
            else
            {
                // fillAndRotation is a rectangular [n,6] array, and Length counts every cell, so
                // dividing by 6 gives the number of rows. The table as written has 8 rows, 48
                // cells in total.
                var fillAndRotationCount = fillAndRotation.Length / 6;
                for (int i = 0; i < fillAndRotationCount; i++)
                {
                    var fill1 = fillAndRotation[i, 0];
                    var rotation1 = fillAndRotation[i, 1];
                    var fill2 = fillAndRotation[i, 2];
                    var rotation2 = fillAndRotation[i, 3];
                    var fill3 = fillAndRotation[i, 4];
                    var rotation3 = fillAndRotation[i, 5];

                    // Each row holds one key pair (fill, rotation) followed by two pairs that
                    // count as equivalent to it. Both directions are tested, so the match does not
                    // depend on which symbol is this and which is sym. Example with row
                    // {2,15,4,3,4,15}: fill 2/rotation 15 matches fill 4/rotation 3 or fill
                    // 4/rotation 15.
                    if (Fill == fill1 && Rotation == rotation1)
                    {
                        if ((sym.Fill == fill2 && sym.Rotation == rotation2) ||
                            (sym.Fill == fill3 && sym.Rotation == rotation3))
                        {
                            hasSameFillAndRotation = true;
                            break;
                        }
                    }
                    else if (sym.Fill == fill1 && sym.Rotation == rotation1)
                    {
                        if ((Fill == fill2 && Rotation == rotation2) ||
                            (Fill == fill3 && Rotation == rotation3))
                        {
                            hasSameFillAndRotation = true;
                            break;
                        }
                    }
                }
            }

            return hasSameFillAndRotation;
        }

        private bool IsIdenticalArrowWith(SFSymbol sym)
        {
            if (Category == 2 /* CatMovement */ && sym.Category == 2 /* CatMovement */)
            {
                if ((Group == 3 && sym.Group == 5) || (Group == 5 && sym.Group == 3))
                {
                    if (Rotation == sym.Rotation)
                    {
                        if (Rotation == 3 || Rotation == 7)
                        {
                            if (Symbol == sym.Symbol && Variation == sym.Variation)
                            {
                                if ((Symbol == 1 && Variation <= 4) || (Symbol == 2 && Variation == 1) ||
                                    (Symbol == 3 && Variation == 1) || (Symbol == 5 && Variation == 1) ||
                                    (Symbol == 6 && Variation == 1))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rewrites Group from 5 to 3 for the listed arrow forms at rotation 3 or 7. It has no
        /// effect on any other symbol.
        /// </summary>
        private void NormalizeArrow()
        {
            if (Category == 2 /* CatMovement */ && Group == 5)
            {
                // Arrow group 5
                if (Rotation == 3 || Rotation == 7)
                {
                    if ((Symbol == 1 && Variation <= 4) || (Symbol == 2 && Variation == 1) ||
                        (Symbol == 3 && Variation == 1) || (Symbol == 5 && Variation == 1) ||
                        (Symbol == 6 && Variation == 1))
                    {
                        Group = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Keys are base-symbol serials, and values are similarity group ids. Two hands count as
        /// similar only when both serials are present with the same id. Serials missing from the
        /// table are never similar to anything.
        /// </summary>
        private static Dictionary<int, int> SimilarHandGroups = new Dictionary<int, int>
        {
            {1, 0}, // S10000, S10001, S12000, S13000, S14000
            {2, 0}, 
            {12, 0}, 
            {13, 0}, 
            {14, 0},

            {3, 1}, // S10100, S10101
            {5, 1},

            {4, 2}, // S10300, S10301
            {6, 2},

            {7, 3}, // S10400, S10401, S10410, S10411
            {8, 3},
            {9, 3},
            {11, 3},

            {15, 4}, // S14300, S14310, S15200, S15e00, S1f700
            {16, 4}, 
            {19, 4}, 
            {22, 4}, 
            {26, 4},

            {17, 5}, // S14500, S14510
            {25, 5},

            {20, 6}, // S15000, S15010
            {21, 6},

            {23, 7}, // S15100, S15110
            {24, 7},

            {27, 8}, // S15500, S15501, S15510, S15511
            {28, 8}, 
            {29, 8}, 
            {30, 8},
            
            {31, 9}, // S16000, S16001, S16010, S16011, S16020, S16021, S16030, S16040, S16100, S16180, S16e10, S16e11
            {32, 9}, 
            {33, 9}, 
            {36, 9}, 
            {40, 9}, 
            {46, 9}, 
            {47, 9}, 
            {48, 9}, 
            {51, 9}, 
            {53, 9},

            {34, 10}, // S16200, S16210, S16300
            {35, 10}, 
            {41, 10},

            {37, 11}, // S16400
            {38, 11},
            
            {42, 12}, //S17100, S17110
            {43, 12},

            {55, 13}, // S18300, S18301, S18310, S18311, S18320, S18321, S18330
            {56, 13}, 
            {57, 13}, 
            {58, 13}, 
            {59, 13}, 
            {60, 13}, 
            {61, 13},

            {63, 14}, // S18400, S18410
            {64, 14},

            {65, 15}, // S18700, S18710
            {67, 15},

            {66, 16}, // S18600
            {68, 16},

            {69, 17}, // S18900 -> 18A90, S18901 -> 18A91 , S18910 -> 18A9a, S18911 -> 18A9b
            {70, 17}, 
            {71, 17}, 
            {72, 17},

            {75, 18}, // S1f700, S1f710, S1fb00, S1fc00, S20500, S20510
            {152, 18}, 
            {183, 18}, 
            {201, 18}, 
            {260, 18}, 
            {261, 18},

            {77, 19}, // S1fb14, S1fb15, S1fb36, S1fb37, S1fb38, S1fb39, S1fb3a, S1fb3b, S1fb5f, S1fb61, S1fb80, S1fb82
            {78, 19}, 
            {91, 19}, 
            {92, 19}, 
            {93, 19}, 
            {94, 19}, 
            {95, 19}, 
            {96, 19}, 
            {111, 19}, 
            {113, 19}, 
            {128, 19}, 
            {130, 19},

            {79, 20}, // S1fc14, S1fc15, S1fc16, S1fc17, S1fc19, S1fc1a, S1fc1b, S1fc1c
            {80, 20}, 
            {81, 20}, 
            {82, 20}, 
            {84, 20}, 
            {85, 20}, 
            {86, 20}, 
            {87, 20},

            {89, 21}, // S1fd10, S1fd11
            {90, 21},

            {99, 22}, // S20110, S20111, S20112
            {100, 22},
            {101, 22},

            {103, 23}, // S20120, S20130, S20131
            {109, 23}, 
            {110, 23},

            {104, 24}, // S20121, S20122
            {105, 24},

            {115, 25}, // S20300, S20301
            {116, 25},

            {117, 26}, // S20310, S20311
            {118, 26},

            {107, 27}, // S20100, S20101
            {108, 27},

            {112, 28}, // S20200, S20210, S20211
            {114, 28}, 
            {121, 28}, 
            {122, 28},

            {119, 50}, // S20e0a, S20e0b, S20e0c, S20e0d, S20e0f, S20e10
            {120, 50},

            {124, 29}, // S21712 (sitting), S21713 (sitting), S21742 (kneeling) and S21743 (kneeling)
            {125, 29}, 
            {126, 29}, 
            {127, 29},

            {129, 30}, // S22700, S22710
            {131, 30},

            {135, 31}, // S22a00, S22a10, S22d00, S22d10, S22e00, S22e10
            {136, 31}, 
            {141, 31}, 
            {142, 31}, 
            {143, 31},

            {147, 32}, // S22a20, S22a21, S22a22, S22a23, S22a24
            {148, 32}, 
            {149, 32}, 
            {150, 32}, 
            {151, 32},

            {153, 33}, // S22a40, S22a41
            {154, 33},

            {159, 34}, // S23100, S23110
            {160, 34},

            {161, 35}, // S23200, S23210
            {162, 35},

            {165, 36}, // S23700, S23710
            {166, 36},

            {170, 37}, // S23e04 , S23e05 
            {171, 37},

            {173, 38}, // S23f04, S23f05
            {174, 38},

            {177, 39}, // S24000, S24001, S24010, S24011
            {178, 39}, 
            {181, 39}, 
            {182, 39},

            {188, 40}, // S24800, S24801, S24be0, S24bf0, S24bf1
            {189, 40}, 
            {190, 40}, 
            {191, 40}, 
            {192, 40}, 

            {193, 41}, // S24816, S24817
            {194, 41}, 
           
            {195, 42}, // S24b08, S24b09
            {196, 42}, 
            
            {197, 43}, // S24b0a, S24b0b
            {198, 43}, 
            
            {199, 44}, // S24b10, S24b11
            {200, 44}, 

            {246, 45}, // S2e748, S2e749, S2e74a, S2e74b, S2e74d, S2e74e
            {247, 45}, 
            {248, 45}, 
            {249, 45}, 
            {250, 45}, 
            {251, 45}, 

            {236, 46}, // Thumb and Thumb Out Group
            {245, 46},
        };

        /// <summary>
        /// Works the same way as SimilarHandGroups, but a match here costs 40 instead of 30. Only
        /// 119 and 260 are listed, and they share group 1.
        /// </summary>
        private static Dictionary<int, int> RatherSimilarHandGroups = new Dictionary<int, int>
        {
            // Treat Yawn Down and Breathe also as similar
            {119, 1}, // Yawn Down (S20E0a), Breathe (S20E0b), Bored (S20E0c), Bicep Pump (S20E0d), Flexed Arm Back Gesture (S20E0f), Strain (S20E10)
            {260, 1}, // Yawn Down (S20E0a), Breathe (S20E0b), Bored (S20E0c), Bicep Pump (S20E0d), Flexed Arm Back Gesture (S20E0f), Strain (S20E10)
        };
        /// <summary>
        /// Base-symbol serials of faces that count as neutral, and so not as facial expressions.
        /// </summary>
        private static HashSet<int> NeutralFaces = new HashSet<int>
        {
            524,    //S38800 - haedcor
            533,    //S38b00 - head
            561,    //S3a001 - Neutral Face, Open Eyes Looking Left (S3a001)
            562,    //S3a002 - Neutral Face, Open Eyes Looking Middle (S3a002)
            563,    //S3a003 - Neutral Face, Open Eyes Looking Right (S3a003)
            564,    //S3a004 - Neutral Face, Closed Eyes (S3a004)
            572     //S3b001 - 557(S392000) + 15 = Head, Neutral Face, Left Side, Nose Closed Mouth (S30020)
        };

        private static HashSet<int> PositionalHeads = new HashSet<int>
        {
            512,    //S38000 - Nose
            513,    //S38100 - Nose
            520,    //S38400 - Wrinkled Nose
            524,    //S38800 - Head,
            533,    //S38900 - Head, 
            561,    //S3a001 - Head, Neutral Face, Open Eyes Looking Left
            562,    //S3a002 - Head, Neutral Face, Open Eyes Looking Middle
            564,    //S3a004 - Head, Neutral Face, Closed Eyes
            572,    //S3b001 - 557(S39200) + 15 = Head, Neutral Face, Left Side, Nose Closed Mouth (S30020)
            619,    //S3b301 - Head, Neutral Face, Closed Eyes Looking Left
            620     //S3b302 - Head, Neutral Face, Closed Eyes Looking Middle
        };

        /// <summary>
        /// Keys are hand base-symbol serials, and values are subgroup ids. Hands not listed fall
        /// back to their Group number in SubGroup, so a new id must not collide with a Group value
        /// unless the two are meant to compare as equal.
        /// </summary>
        private static Dictionary<int, int> HandshapeSubGroups = new Dictionary<int, int>
        {
            // HandSubGroupDefinition
            // Upright Fist arbitrarily assigned to Group 1
            {   1,   1}, // Fist - Upright
            {   2,   1}, // Fist with Thumb Opposable - Upright
            {   3,   1}, // Upright Turned Index Finger 
            {   4,   1}, // V Hand 
            {   5,   1}, // W Hand 
            {   6,   1}, // Thumb + Index Opposable Upright
            {  12,   1}, // Thumb up fist
            {  13,   1}, // 2 Thumb up fist
            {  14,   1}, // 3 Thumb up fist,

            // Forward Fist arbitrarily assigned to Group 2
            {   7,   2}, // Forward Fist
            {   8,   2}, // Forward Fist Thumb Opposable
            {   9,   2}, // Forward Small Finger 
            {  10,   2}, // Forward V Hand 
            {  11,   2}, // Forward W Hand

            // Curved Hand arbitrarily assigned to Group 3
            {  15,   3}, // Curve hand 
            {  16,   3}, // Curve V Hand 
            {  19,   3}, // Curve hand with thumb out
            {  20,   3}, // Curve V Hand thumb up
            {  21,   3}, // Curve V Hand thumb out
            {  22,   3}, // Thumb Only Curve Hand 
            {  26,   3}, // Curved W Hand

            // Flat Hand arbitrarily assigned to Group 4

            {  17,   4}, // Flat
            {  18,   4}, // Flat Hand with Thumb Out
            {  23,   4}, // Flat Hand with X Index - Thumb In
            {  24,   4}, // Flat Hand with X Index - Thumb Out
            {  25,   4}, // Arm fin	 

            // Cupped Hand arbitrarily assigned to Group 5
            {  27,   5}, // Flat Bent Hand (Cupped)
            {  28,   5}, // Flat Bent Hand with Thumb In (Cupped)
            {  29,   5}, // Flat Bent Hand with Thumb Out (Cupped)
            {  30,   5}, // Trashcan Hand

            /* add custom handsigns */

            {  34,   6}, // Palmar-Flat hand		 
            {  35,   6}, // Palmar-Flat hand with thumb in

            {  55,   7}, // Pointing Hand Open 5 fingers
            {  56,   7}, // Pointing Hand Fist with Thumb in
            {  57,   7}, // Pointing Hand V Hand with Thumb in
            {  58,   7}, // Pointing Hand W Hand with Thumb in
            {  59,   7}, // Pointing Hand Curved 5 fingers with Thumb in
            {  60,   7}, // Pointing Hand Curved V hand with Thumb in
            {  61,   7}, // Pointing Hand Claw
            {  65,   7}, // Wrist with fingers closed
            {  67,   7}, // Wrist with relaxed extended hand and Index finger and pinky sticking out

            {  52,   8}, // Rear view tongue
            {  66,   8},
            {  68,   8},

            // Miscellaneous Hand Symbols
            {  31,   9}, // Ballon (Body)  Blow whistle and five
            {  32,   9}, // Ballon (Body)  Blow whistle held with 2 hands, fist thumb out
            {  33,   9}, // Ballon (Body)  Blow whistle held with 1 hand, fist thumb in
            {  36,   9}, // Ballon (Head)A  Blow whistle and five
            {  37,   9}, // Ballon (Head)B  Blow whistle and five
            {  38,   9}, // Ballon (Head)A  Blow whistle held with 2 hands, fist thumb out
            {  39,   9}, // Ballon (Head)A  Blow whistle held with 1 hand, fist thumb in
            {  40,   9}, // Breath - Raised flat pushed up
            {  41,   9}, // Breath - Raised flat pushed up
            {  42,   9}, // Breath - Raised flat pushed up
            {  43,   9}, // Breath (horizontal)
            {  44,   9}, // Breath (horizontal)
            {  45,   9}, // Full waving open hand - Palm Up
            {  46,   9}, // Eyelid hand
            {  47,   9}, // Left&Right Hand Pray
            {  48,   9}, // Full Leftwards waving open hand - Palm Down
            {  49,   9}, // Me/I wag closed hand
            {  50,   9}, // Me/I wag claw hand
            {  51,   9}, // Me/I wag flat hand
            {  53,   9}, // Blow shape
            {  54,   9}, // Blow silhouette
            {  62,   9}, // Fisted Claw Fists pulling apart
            {  63,   9}, // Waving Fisted Hand
            {  64,   9}, // Waving Claw Hand

            {  69,  11}, // Crossed thumb in fists
            {  72,  11}, // Crossed thumb up fists
            {  73,  11}, // Palm crossed with palm

            {  70,  12}, // Me/I Leftwards
            
            {  71,  13}, // Me Twice
            {  76,  13}, // Twice Rightwards the Finger Tips
            
            {  74,  14}, // Try Hard
            {  75,  14}, // Feel Hard

            // Hands Fill 1 with no Rotation
            {  77,  15}, // Upright with fill 1 and no rotation
            {  78,  15}, // Upright with fill 1 and no rotation
            {  83,  15}, // Upright with fill 1 and no rotation

            {  91,  15}, // Upright with fill 1 and no rotation
            {  92,  15}, // Upright with fill 1 and no rotation
            {  93,  15}, // Upright with fill 1 and no rotation
            {  94,  15}, // Upright with fill 1 and no rotation
            {  95,  15}, // Upright with fill 1 and no rotation
            {  96,  15}, // Upright with fill 1 and no rotation
            {  97,  15}, // Upright with fill 1 and no rotation
            {  98,  15}, // Upright with fill 1 and no rotation
            {  99,  15}, // Upright with fill 1 and no rotation
            { 100,  15}, // Upright with fill 1 and no rotation
            { 101,  15}, // Upright with fill 1 and no rotation
            { 102,  15}, // Upright with fill 1 and no rotation

            { 79,   16}, // Forward with fill 1 and no rotation
            { 80,   16}, // Forward with fill 1 and no rotation
            { 81,   16}, // Forward with fill 1 and no rotation
            { 82,   16}, // Forward with fill 1 and no rotation
            { 84,   16}, // Forward with fill 1 and no rotation
            { 85,   16}, // Forward with fill 1 and no rotation
            { 87,   16}, // Forward with fill 1 and no rotation
            { 88,   16}, // Forward with fill 1 and no rotation

            { 89,   17}, // Sideways with fill 1 and no rotation
            { 90,   17}, // Sideways with fill 1 and no rotation

            { 103,  18}, // Beak Symbols
            { 104,  18}, // Beak Symbols
            { 105,  18}, // Beak Symbols
            { 106,  18}, // Beak Symbols
            { 107,  18}, // Beak Symbols
            { 109,  18}, // Beak Symbols
            { 110,  18}, // Beak Symbols
            { 111,  18}, // Beak Symbols
            { 112,  18}, // Beak Symbols
            { 113,  18}, // Beak Symbols
            { 114,  18}, // Beak Symbols
            { 115,  18}, // Beak Symbols
            { 116,  18}, // Beak Symbols

            { 117,  19}, // Remaining Beak Symbols
            { 118,  19}, // Remaining Beak Symbols
            { 119,  19}, // Yawn Down (S20E0a), Breathe (S20E0b), Bored (S20E0c), Bicep Pump (S20E0d), Flexed Arm Back Gesture (S20E0f), Strain (S20E10)
            { 120,  19}, // Yawn Down (S20E0a), Breathe (S20E0b), Bored (S20E0c), Bicep Pump (S20E0d), Flexed Arm Back Gesture (S20E0f), Strain (S20E10)

            { 121,  18}, // Beak Symbols
            { 122,  18}, // Beak Symbols
            { 123,  18}, // Beak Symbols
            { 124,  18}, // Beak Symbols
            { 125,  18}, // Beak Symbols
            { 126,  18}, // Beak Symbols
            { 127,  18}, // Beak Symbols

            { 128,  20}, // Fill 1, Rotation 1 Forearm Gestures
            { 130,  20}, // Fill 1, Rotation 1 Forearm Gestures

            { 129,  21}, // Fill 1, Rotation 1 Arm Gestures Upright
            { 131,  21}, // Fill 1, Rotation 1 Arm Gestures Upright
            { 132,  21}, // Fill 1, Rotation 1 Arm Gestures Upright
            { 133,  21}, // Fill 1, Rotation 1 Arm Gestures Upright
            { 134,  21}, // Fill 1, Rotation 1 Arm Gestures Upright

            { 135, 61}, // So-So 
            { 136, 61},        
            { 137, 61},
            { 138, 61},
            { 139, 61},
            { 140, 61},
            { 141, 61},
            { 142, 61},
            { 143, 61},
            { 144, 61},
            { 145, 61},
            { 146, 61},
            { 700, 61},

            { 147, 62}, // SYMBOLS FILL 0 NO ROTATION (Hand Orientation S18900 used - S18900 is normally SubGroup 17)
            { 148, 62},
            { 149, 62},
            { 150, 62},
            { 151, 62},
            { 152, 62},
            { 153, 62},

            { 154, 63}, // SYMBOLS FILL 1 ROTATION 5 (Multiple Palm Down and Multiple Thumb In - Knuckles Side)
            { 155, 63},
            { 156, 63},
            
            { 157, 64}, // SYMBOLS FILL 1 ROTATION 5 (Multiple Palm Down and Multiple Thumb Out - Knuckles Side)
            { 158, 64},
            { 159, 64},

            { 160, 65}, // SYMBOLS FILL 1 ROTATION 5 (Multiple Palm Down - Fisted)
            { 161, 65},
            { 162, 65},
            { 163, 65},
            { 164, 65},

            { 165, 71}, // SYMBOLS FILL 0 ROTATION 3 (Multiple Palm Up - Thumb In Hand Shape Head Facing)
            { 166, 71},
            { 167, 71},
            { 168, 71},
            { 169, 71},
            { 170, 71},
            { 171, 71},
            { 172, 71},
            { 173, 71},
            { 174, 71},

            { 175, 72}, // SYMBOLS FILL 1 ROTATION 3 (Multiple Palm Up - Thumb Out Hand Shape Head Facing)
            { 176, 72},

            { 177, 73}, // SYMBOLS FILL 0 ROTATION 4 (Multiple Palm Inwards - Thumb In Hand Shape)
            { 178, 73},
            { 179, 73},
            { 180, 73},

            { 181, 74}, // SYMBOLS FILL 1 ROTATION 4 (Multiple Palm Inwards - Thumb Out Hand Shape)
            { 182, 74},
            { 183, 74},

            { 184, 75}, // SYMBOLS FILL 0 ROTATION 4 (OUT In Hand Shape Thumb Out)

            { 185, 76}, // SYMBOLS FILL 1 ROTATION 4 (OUT In Hand Shape Thumb Out)
            { 186, 76},

            { 187, 81}, // SYMBOLS FILL 0 ROTATION 1 (Horizontal Base Symbol)
            { 188, 81},
            { 189, 81},
            { 190, 81},
            { 191, 81},
            { 192, 81},
            { 193, 81},
            { 194, 81},
            { 195, 81},
            { 196, 81},
            { 197, 81},
            { 198, 81},

            { 199, 82}, // SYMBOLS FILL 1 ROTATION 1 (Horizontal Base Symbol)
            { 200, 82},
            { 201, 82},
            { 202, 82},
            { 203, 82},
            { 204, 82},
            { 205, 82},

            { 206, 91}, // SYMBOLS FILL 0 ROTATION 0 (Vertical Base Symbol)
            { 207, 91},
            { 208, 91},
            { 209, 91},
            { 210, 91},
            { 211, 91},
            { 212, 91},
            { 213, 91},
            { 214, 91},
            { 215, 91},
            { 216, 91},
            { 217, 91},
            { 218, 91},
            { 219, 91},
            { 220, 91},

            { 221, 92}, // SYMBOLS FILL 1 ROTATION 0 (Vertical Base Symbol)
            { 222, 92},
            { 223, 92},
            { 224, 92},
            { 225, 92},
            { 226, 92},
            { 227, 92},
            { 228, 92},
            { 229, 92},
            { 230, 92},
            { 231, 92},
            { 232, 92},      
            { 233, 92},      
            { 234, 92},      
            { 235, 92},      
            { 236, 92},      
            { 237, 92},      
            { 238, 92},      
            { 239, 92},      
            { 240, 92},      
            { 241, 92},      
            { 242, 92},      
            { 243, 92},      
            { 244, 92},      
            { 245, 92}
        };

        /// <summary>
        /// Keys are movement base-symbol serials, and values are subgroup ids. Movements not listed
        /// get subgroup 0, so all unlisted movements compare as the same subgroup.
        /// </summary>
        private static Dictionary<int, int> MovementSubGroups = new Dictionary<int, int>
        {
            { 262, 61}, //Shoulder-Elbow-Wrist - contra-lateral - flexed arm - upwards    
            { 263, 61}, //Base Shoulder-Elbow-Wrist - contra-lateral - flexed arm - upwards
            { 264, 61}, //Base Shoulder-Elbow-Wrist - contra-lateral - flexed arm - upwards
            { 268, 61}, //Shoulder-Elbow-Wrist - contra-lateral - Straight arms - forwards
            { 269, 61}, //Base Shoulder-Elbow-Wrist - contra-lateral - Straight arms - forwards
            { 270, 61}, //Base Shoulder-Elbow-Wrist - contra-lateral - Straight arms - forwards        

            { 265, 62}, //Shoulder-Elbow-Wrist - contra-lateral - agressive flexed arms - upwards  
            { 266, 62}, //Base Shoulder-Elbow-Wrist - contra-lateral - agressive flexed arms - upwards
            { 267, 62}, //Base Shoulder-Elbow-Wrist - contra-lateral - agressive flexed arms - upwards
            
            { 271, 63}, //Shoulder-Elbow-Wrist - contra-lateral - Straight arms - upwards
            { 272, 63}, //Shoulder-Elbow-Wrist - ipsi-lateral - Straight arms - upwards
            { 273, 63}, //Base Shoulder-Elbow-Wrist - contra-lateral - Straight arms - upwards
            { 274, 63}, //Base Shoulder-Elbow-Wrist - contra-lateral - Straight arms - upwards
            { 275, 63}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - Straight arms - upwards
            { 276, 63}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - Straight arms - upwards

            { 277, 64}, //Base Shoulder-Elbow-Wrist - contra-lateral - agressive Straight arms - upwards
            { 278, 64}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - agressive Straight arms - upwards
            
            { 279, 71}, //Shoulder-elbow-wrist - ipsi-lateral - flexed arm - rotated
            { 280, 71}, //Shoulder-elbow-wrist - contralateral - flexed arm - rotated
            { 281, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 282, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 283, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 284, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 285, 71}, //Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 286, 71}, //Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 287, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 288, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 289, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 290, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 291, 71}, //Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 292, 71}, //Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 293, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 294, 71}, //Base Shoulder-Elbow-Wrist - ipsi-lateral - flexed arm - rotated
            { 295, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated
            { 296, 71}, //Base Shoulder-Elbow-Wrist - contralateral - flexed arm - rotated

            { 297, 72}, //base shoulder-elbow-wrist - ipsi-lateral - agressive flexed arm - rotated
            { 298, 72}, //base shoulder-elbow-wrist - contralateral - agressive flexed arm - rotated
            
            { 299, 1}, //Center Circle Movements
            { 300, 1},
            { 301, 1},
            { 302, 1},
            { 304, 1},
            { 306, 1},
            { 309, 1},
            { 311, 1},

            // Diagonal Arc (37)
            { 303, 2},
            { 305, 2},
            { 307, 2},
            { 310, 2},
            { 312, 2},
            
            // Top Arc
            { 308, 3},
            
            // Diagonal Up-Right Movements
            { 313, 4}, 
            { 314, 4}, 
            { 315, 4}, 
            { 316, 4}, 
            { 317, 4}, 
            { 318, 4},
            { 320, 4}, 
            { 321, 4}, 
            { 322, 4}, 
            { 323, 5}, 
            { 324, 5}, 
            { 325, 5},
            { 319, 6},

            // Diagonal Down-Right Movements
            { 326, 7}, 
            { 327, 7}, 
            { 328, 7}, 
            { 329, 7}, 
            { 330, 7}, 
            { 331, 7}, 
            { 332, 8}, 
            { 333, 8}, 
            { 334, 8},
            { 335, 8}, 
            { 336, 8}, 
            { 337, 8}, 
            { 338, 8}, 
            { 339, 8}, 
            { 340, 8}, 
            { 341, 8},

            // Left-Right Arc Movements (36)
            { 342, 9}, 
            { 343, 9}, 
            { 344, 9}, 
            { 345, 9}, 
            { 346, 9}, 
            { 347, 9},        
            { 348, 9}, 
            { 349, 9}, 
            { 350, 9}, 
            { 351, 9},        
            { 352, 9}, 
            { 353, 9},        
            { 354, 9}, 
            { 355, 9}, 
            { 356, 9}, 
            { 357, 9}, 
            { 358, 9}, 
            { 359, 9}, 
            { 360, 9}, 
            { 361, 9}, 
            { 363, 9}, 
            { 365, 9}, 
            { 368, 9}, 
            { 370, 9},

            // Diagonal Arc (37)
            { 362, 11},
            { 364, 11},
            { 366, 11},
            { 369, 11},
            { 371, 11},
            
            // Top Arc 
            { 367, 12},

            // Circle
            { 372, 13}, 
            { 373, 13}, 
            { 374, 13}, 
            { 375, 13}, 
            { 376, 13},

            // Zigzags
            { 377, 14}, 
            { 378, 14}, 
            { 379, 14},        

            // 8s
            { 380, 15}, 
            { 381, 15}, 
            { 382, 15}, 
            { 383, 15}, 
            { 384, 15}, 
            { 385, 15},

            // U-Turn
            { 386, 16}, 
            { 387, 16}, 
            { 388, 16}, 
            { 389, 16}, 
            { 390, 16}, 
            { 391, 16}, 
            { 392, 16},

            // Straight Lines
            { 393, 17}, 
            { 394, 17}, 
            { 395, 17}, 
            { 396, 17}, 
            { 397, 17}, 
            { 398, 17}, 
            { 399, 17}, 
            { 400, 17}, 
            { 401, 17}, 
            { 402, 17},

            // Movements with and without contact            
            { 403, 19}, 
            { 404, 19}, 
            { 405, 19}, 
            { 406, 19}, 
            { 407, 19}, 
            { 408, 19}, 
            { 409, 19}, 
            { 410, 19}, 
            { 411, 19}, 
            { 412, 19}, 
            { 413, 19}, 
            { 414, 19}, 
            { 415, 19}, 
            { 416, 21},
            { 417, 19}, 
            { 418, 19},

            { 419, 22}, 
            { 420, 22}, 
            { 421, 22}, 
            { 422, 22},
            
            { 423, 23}, 
            { 424, 23}, 
            { 425, 23}, 
            { 426, 23}, 
            { 427, 23}, 
            { 428, 23}, 
            { 429, 23}, 
            { 430, 23}, 
            { 431, 23}, 
            { 432, 23}, 
            { 433, 23}, 
            { 434, 23}, 
            { 435, 23}, 
            { 436, 23},
            
            { 437, 26}, 
            { 438, 26}, 
            { 439, 26},

            { 440, 31}, // Circle Cluster Movement (31)
            { 441, 31}, // Right Circle Cluster Movement (31)
            { 442, 32}, // Center Movements
            { 443, 32}, // Center Movements
            { 444, 32}, // Center Movements
            { 445, 32}, // Center Movements
            { 446, 32}, // Center Movements
            { 447, 32}, // Center Movements
            { 448, 32}, // Center Movements
            { 449, 32}, // Center Movements

            { 450, 33}, // Top Arc Movement
            { 451, 33}, // Top Arc Movement

            // Circle Cluster Movements
            { 452, 31}, 
            { 453, 31}, 
            { 454, 31}, 
            { 455, 31}, 
            { 456, 31}, 
            { 457, 32}, 
            { 458, 32}, 
            { 459, 32}, 
            { 460, 32}, 
            { 461, 32}, 
            { 462, 32}, 
            { 463, 32}, 
            { 464, 32}, 
            { 465, 33}, 
            { 466, 33}, 
            { 467, 31}, 
            { 468, 31}, 
            { 469, 31},

            // Wave Movement
            { 470, 40}, 
            { 471, 40}, 
            { 472, 40}, 
            { 473, 40},

            // Center Arc Movement (35)
            { 474, 41},

            // Arm Movement
            { 475, 42}, 
            { 476, 42}, 
            { 477, 42}, 
            { 478, 42}, 
            { 479, 42},
            
            // Diagonal Movements
            { 480, 22}, 
            { 481, 22}, 
            { 482, 22}, 
            { 483, 22}, 
            { 484, 22}, 
            { 485, 22}, 
            { 486, 22}, 
            { 487, 22}, 
            { 488, 22}, 
            { 489, 22}, 
            { 490, 22}, 
            { 491, 22}, 
            { 492, 22}, 
            { 493, 22}, 
            { 494, 22}, 
            { 495, 22}, 
            { 496, 22}, 
            { 497, 22}, 
            { 498, 22}, 
            { 499, 22}, 
            { 500, 22}, 
            { 501, 22},

            // Corner Movements
            { 502, 50}, 
            { 503, 50}
        };
        /// <summary>
        /// Rows are fill/rotation triples: column 0-1 is the key pair, and columns 2-3 and 4-5 are
        /// the two pairs treated as equivalent to it. Every row must keep exactly six columns, or
        /// the row count in HasSameFillAndRotationWith goes wrong.
        /// </summary>
        private static byte[,] fillAndRotation = {
                {2, 15, 4, 3, 4, 15},
                {2, 7, 4, 7, 4, 11},
                {2, 3, 6, 3, 6, 15},
                {2, 11, 6, 7, 6, 11},
                {5, 3, 1, 3, 1, 15},
                {5, 11, 1, 7, 1, 11},
                {5, 15, 3, 3, 3, 15},
                {5, 7, 3, 7, 3, 11}
            };
    }
}
