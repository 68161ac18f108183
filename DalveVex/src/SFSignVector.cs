/*
 * Turns the movement and dynamics symbols of a sign into a fixed-length numeric vector and scores
 * two such vectors with a weighted cosine measure. SetVector walks the sign's symbols once.
 * Dynamics go straight to a shared slot, and movement symbols pass through SetVectorForMovement,
 * which picks a helper by movement group. Each helper writes into one 18-slot block per hand, with
 * the hands chosen by HandList from the symbol's fill bits. Several helpers read the block before
 * writing, so a symbol's effect can depend on what earlier symbols of the same sign stored.
 * Nothing here clears the vector, so a second SetVector call on one instance combines with the
 * first result.
 */
using System;
using System.Collections.Generic;

namespace DalveVex
{
    /// <summary>
    /// Holds one vector for one sign. Every helper writes at a constant slot index plus Arrows
    /// times the hand index, so both hand blocks share the layout given by the constants below.
    /// </summary>
    internal class SFSignVector
    {
        // Vector indices
        private const int Xpos = 0;
        /// <summary>
        /// Direction slots come in opposite pairs per axis. The straight-arrow helpers treat a
        /// nonzero value as "this direction is already taken" when they decide where a later arrow
        /// goes.
        /// </summary>
        private const int Xneg = 1;
        private const int Ypos = 2;
        private const int Yneg = 3;
        private const int Zpos = 4;
        private const int Zneg = 5;
        /// <summary>
        /// Repeat slots per axis. The single-arrow helpers write here when the direction slot is
        /// already nonzero. The symbol helpers for straight groups also write here for symbols 2,
        /// 3, 5 and 6, doubling the value for 5 and 6.
        /// </summary>
        private const int RepX = 6;
        private const int RepY = 7;
        private const int RepZ = 8;

        /// <summary>
        /// MultiDir receives a symbol's variation when a diagonal arrow finds only one of its two
        /// direction slots taken, and for straight symbols 7 to 12. Forward/backward symbol 4 sets
        /// it to 1.
        /// </summary>
        private const int MultiDir = 9;

        /// <summary>
        /// Circle is written by every circular symbol and by the fall-through cases of the straight
        /// and wavy groups. Curve is written by every curved group.
        /// </summary>
        private const int Circle = 10; // Closed undefined
        private const int Curve = 11; // Open undefined

        /// <summary>
        /// Cross is set to 1 only by up/down symbol 4. Bend stores Symbol - 6 for straight symbols
        /// 7 to 12, giving 1 to 6.
        /// </summary>
        private const int Cross = 12;
        private const int Bend = 13;

        /// <summary>
        /// At most one of these subtype slots is written per circular symbol, always alongside the
        /// general Circle slot.
        /// </summary>
        private const int CircleWallPlane = 14; // Closed Wall plane
        private const int CircleHitsWall = 15;  // Closed Hits wall
        private const int CircleAxis = 16;      // Closed Axis
        private const int CircleOther = 17;

        /// <summary>
        /// Arrows is both the index just past hand 0's block and the block size. Hand 0 uses slots
        /// 0 to 17 and hand 1 uses 18 to 35, so Circle for hand 1 is 10 + 18 = 28.
        /// </summary>
        private const int Arrows = 18;
        /// <summary>
        /// These three slots sit after both hand blocks and ignore the fill bits. A later symbol of
        /// the same kind overwrites an earlier one, whichever hand it names.
        /// </summary>
        private const int Contact = 36;
        private const int FingerMovement = 37;
        private const int Dynamics = 38;

        /// <summary>
        /// IndexCount must equal 2 * Arrows + 3 and the length of weights. SimialarityTo indexes
        /// weights by vector position, so a shorter weights array would throw.
        /// </summary>
        private const int IndexCount = 39;

        /// <summary>
        /// Public and mutable; SimialarityTo reads another instance's array directly, so both
        /// arrays are assumed to have the same length.
        /// </summary>
        public double[] vector = new double[IndexCount];   // one set of arrow indices per hand, followed by contact, finger movement and dynamics
        /// <summary>
        /// Per-slot weights laid out like vector. The two 18-entry rows are identical, so both
        /// hands count the same, and the last three entries weight Contact, FingerMovement and
        /// Dynamics. Circle at 2000 outweighs everything. Direction slots get 800; circle subtypes,
        /// Cross and Bend get 500; Rep and Curve slots get 50; MultiDir gets 10.
        /// </summary>
        private static double[] weights = 
            new double[] { 800, 800, 800, 800, 800, 800, 50, 50, 50, 10, 2000, 50, 500, 500, 500, 500, 500, 500,
                                 800, 800, 800, 800, 800, 800, 50, 50, 50, 10, 2000, 50, 500, 500, 500, 500, 500, 500, 10, 10, 5 };

        /// <summary>
        /// All slots start at zero from the field initializer and stay so until SetVector runs.
        /// </summary>
        public SFSignVector()
        {}

        /// <summary>
        /// Prints every slot, both hand blocks and then the shared ones, with one decimal in the
        /// current culture's number format. For example, slots holding 1 and 0.707 print as "(1.0,
        /// 0.7, ...".
        /// </summary>
        public override string ToString()
        {
            string str = "(";
            for (int i = 0; i < vector.Length; i++)
            {
                str += vector[i].ToString("0.0");
                if (i < vector.Length - 1)
                    str += ", ";
            }
            str += ")";
            return str;
        }

        /// <summary>
        /// An exact comparison with zero works because untouched slots keep the literal 0 from
        /// initialization. The scan stops at the first nonzero slot.
        /// </summary>
        public bool IsZero()
        {
            bool zero = true;
            foreach (double coeff in vector)
            {
                if (coeff != 0)
                {
                    zero = false;
                    break;
                }
            }
            return zero;
        }

        /// <summary>
        /// Weighted cosine similarity: the weighted dot product divided by the product of the two
        /// weighted lengths. For example, with this vector holding only Xpos = 1 and vec2 holding
        /// Xpos = 1 and Ypos = 1, product = 800, len1 = √800 ≈ 28.28 and len2 = √1600 = 40, giving
        /// 800 / 1131.4 ≈ 0.707. Identical nonzero vectors score 1, and scaling one vector does not
        /// change the score.
        /// </summary>
        public double SimialarityTo(SFSignVector vec2)
        {
            SFSignVector vec1 = this;
            double product = 0;
            for (int i = 0; i < vec1.vector.Length; i++)
            {
                product += vec1.vector[i] * vec2.vector[i] * weights[i];
            }
            double len1 = 0;
            double len2 = 0;
            // Both lengths use the same weights as the dot product, which keeps the ratio a true
            // cosine in the weighted space.
            for (int i = 0; i < vec1.vector.Length; i++)
            {
                len1 += vec1.vector[i] * vec1.vector[i] * weights[i];
                len2 += vec2.vector[i] * vec2.vector[i] * weights[i];
            }
            len1 = System.Math.Sqrt(len1);
            len2 = System.Math.Sqrt(len2);
            // A zero product covers the case where either vector is all zeros. There a length is 0
            // and the division would give NaN, so the branch returns before dividing. It also
            // catches nonzero vectors with no weighted overlap.
            if (product == 0)
            {
                // Two empty vectors score 0.1, slightly above the 0 given when only one is empty
                // or when the vectors do not overlap.
                if (vec1.IsZero() && vec2.IsZero())
                    return 0.1;
                else
                    return 0;
            }
            else
                return product / (len1 * len2);
        }

        /// <summary>
        /// Sets the vector based on the sign
        /// </summary>
        /// <param name="sign"></param>
        public void SetVector(SFSign sign)
        {
            // An empty sign returns at once, leaving the vector as it was; for a new instance that
            // is all zeros.
            if (sign.IsEmpty)
                return;
            foreach (SFSymbol sym in sign.Symbols)
            {
                // Only the movement and dynamics categories reach the vector; symbols of any other
                // category are skipped.
                switch ((SymbolCats)sym.Category)
                {
                    case SymbolCats.Movements:
                        SetVectorForMovement(sym);
                        break;
                    case SymbolCats.Dynamics:
                        // The dynamics value is Symbol + Variation - 1, so Symbol 3 with Variation
                        // 2 stores 4. With several dynamics symbols, the last one in the sign's
                        // order wins.
                        vector[Dynamics] = sym.Symbol + sym.Variation - 1;
                        break;
                }
            }
        }
        /// <summary>
        /// Dispatches one movement symbol by its group number. A group outside the cases below
        /// leaves the vector untouched.
        /// </summary>
        private void SetVectorForMovement(SFSymbol sym)
        {
            switch ((MovementGroups)sym.Group)
            {
                case MovementGroups.Contact:
                    // Contact and finger movement use the same Symbol + Variation - 1 encoding as
                    // dynamics, in shared slots that ignore the fill bits.
                    vector[Contact] = sym.Symbol + sym.Variation - 1;
                    break;
                case MovementGroups.FingerMovement:
                    vector[FingerMovement] = sym.Symbol + sym.Variation - 1;
                    break;
                case MovementGroups.StraightUpDownMovement:
                    SetVectorForStraightUpDownMovement(sym);
                    break;
                case MovementGroups.StraightDiagonalMovement:
                    SetVectorForStraightDiagonalMovement(sym);
                    break;
                case MovementGroups.StraightForwardBackwardMovement:
                    SetVectorForStraightForwardBackwardMovement(sym);
                    break;
                case MovementGroups.CircularMovement:
                    SetVectorForCircularMovement(sym);
                    break;
                case MovementGroups.CurvedUpDownMovement:
                case MovementGroups.CurvedForwardBackwardMovement:
                case MovementGroups.CurvedAngularMovement:
                case MovementGroups.CurvedWavyMovement:
                    // Every curved group first marks the Curve slot for its hands. Only up/down
                    // and wavy symbols get more detail; forward/backward and angular curves stop
                    // here.
                    SetVectorForCurvedMovement(sym);
                    // Curved up/down symbols 1 to 7 also run through the single straight-arrow
                    // logic, so they fill direction or repeat slots as a straight arrow with the
                    // same rotation would.
                    if (sym.Group == (byte)MovementGroups.CurvedUpDownMovement && sym.Symbol <= 7)
                        SetVectorForStraightSingleUpDownMovement(sym);
                    else if (sym.Group == (byte)MovementGroups.CurvedWavyMovement)
                    {
                        // Wavy symbol 1 maps by rotation onto floor-plane directions, and symbols
                        // 2 to 4 use fixed-size wave directions. Any other wavy symbol only adds
                        // its variation to Circle.
                        switch (sym.Symbol)
                        {
                            case 1:
                                SetVectorForCurvesFloorPlane(sym);     //wave with curved open arrow symbol
                                break;
                            case 2:
                            case 3:
                            case 4:
                                SetVectorForWavesFloorPlane(sym);      //wave with four straight open arrows
                                break;
                            default:
                                foreach (int handIndex in HandList(sym.Fill))
                                {               // add arrow symbol if circle representing ellipse
                                    Int32 offset = Arrows * handIndex;
                                    vector[Circle + offset] = sym.Variation;
                                }
                                break;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Converts fill bits into hand indices, which callers multiply by Arrows. Fill 1 gives
        /// [0], fill 2 gives [1] and fill 3 gives [0, 1]. A fill with neither bit gives an empty
        /// list, so that symbol writes nothing to the per-hand blocks.
        /// </summary>
        static List<int> HandList(Int16 fill)
        {
            List<int> list = new List<int>();
            if ((fill & (int)FillValues.PrimaryHand) != 0)
                list.Add(0);
            if ((fill & (int)FillValues.SecondaryHand) != 0)
                list.Add(1);
            return list;
        }
        /// <summary>
        /// Fills one hand block per listed hand for a straight up/down symbol. Symbol 1 is a single
        /// arrow, 2, 3, 5 and 6 fill repeat slots, 4 sets Cross, and 7 to 12 set MultiDir and Bend.
        /// Any other symbol number falls through to Circle. Except for symbol 1, these branches
        /// assign rather than add, so a later symbol of the same kind replaces an earlier one.
        /// </summary>
        private void SetVectorForStraightUpDownMovement(SFSymbol sym)
        {
            switch (sym.Symbol)
            {
                case 1:
                    SetVectorForStraightSingleUpDownMovement(sym);
                    break;
                case 2:
                case 5:
                    // Symbols 2 and 3 use factor 1 and symbols 5 and 6 use factor 2. Symbol 5 with
                    // Variation 3 at rotation 1 stores RepY = 6.
                    double variationFactor = sym.Symbol < 5 ? 1 : 2;
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        // Rotations 1 and 5 fill only RepY, and 3 and 7 fill only RepX. Every
                        // other rotation splits the value over both axes at 0.707, so the pair has
                        // about unit length (0.707² + 0.707² ≈ 1).
                        switch (sym.Rotation)
                        {
                            case 1: //NB
                            case 5: //ZB
                                vector[RepY + offset] = sym.Variation * variationFactor;
                                break;
                            case 3: //NH
                            case 7: //ZH
                                vector[RepX + offset] = sym.Variation * variationFactor;
                                break;
                            case 2: //NU
                            case 6: //ZU
                                // For Symbol 5, Variation 3 and rotation 2, each slot gets 3 ×
                                // 0.707 × 2 = 4.242.
                                vector[RepY + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                break;
                            default:
                                vector[RepY + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                break;
                        }
                    }
                    break;
                case 3:
                case 6:
                    variationFactor = sym.Symbol < 5 ? 1 : 2;
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        // Same mapping as symbols 2 and 5, but it also names rotations 9 to 16,
                        // grouped four to a direction. Rotations not listed use the same diagonal
                        // split as the named diagonal ones.
                        switch (sym.Rotation)
                        {
                            case 1: //NB
                            case 5: //ZB
                            case 9: //VB
                            case 13: //PB
                                vector[RepY + offset] = sym.Variation * variationFactor;
                                break;
                            case 3: //NH
                            case 7: //ZH
                            case 11://VH
                            case 15://PH
                                vector[RepX + offset] = sym.Variation * variationFactor;
                                break;
                            case 2: //NU
                            case 6: //ZU
                            case 12://VU
                            case 16://PU
                                vector[RepY + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                break;
                            default:
                                vector[RepY + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                break;
                        }
                    }
                    break;
                case 4:
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        double magnitude = 1.0;
                        // Cross is set to a fixed 1, whatever the variation.
                        vector[Cross + offset] = magnitude;
                    }
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        vector[MultiDir + offset] = sym.Variation;
                        // Bend records which of the six symbols was used, for example Symbol 9
                        // stores 3, while MultiDir records the variation.
                        vector[Bend + offset] = sym.Symbol - 6;
                    }
                    break;
                default:
                    foreach (int hi in HandList(sym.Fill))
                    {       // add arrow symbol if circle representing ellipse
                        Int32 offset = Arrows * hi;
                        vector[Circle + offset] = sym.Variation;
                    }
                    break;
            }
        }

        /// <summary>
        /// Places one up/down arrow by rotation. Rotations 1 and 9, 5 and 13, 3 and 15, and 7 and
        /// 11 are paired onto one axis slot; the rest are diagonals. The first arrow into a
        /// direction fills its direction slot and any later one spills into the repeat slot:
        /// Rotation 1 twice with Variation 1 gives Ypos = 1, then RepY = 1. A rotation outside 1 to
        /// 16 writes nothing.
        /// </summary>
        private void SetVectorForStraightSingleUpDownMovement(SFSymbol sym)
        {
            foreach (int hi in HandList(sym.Fill))
            {
                var offset = Arrows * hi;
                switch (sym.Rotation)
                {
                    case 1: //NB 
                    case 9: //VB
                        if (vector[Ypos + offset] == 0)
                            vector[Ypos + offset] = sym.Variation;
                        else
                            vector[RepY + offset] = sym.Variation;
                        break;
                    case 5: //ZB
                    case 13://PB
                        if (vector[Yneg + offset] == 0)
                            vector[Yneg + offset] = sym.Variation;
                        else
                            vector[RepY + offset] = sym.Variation;
                        break;
                    case 2: //NU
                    case 16://PU
                        // A diagonal has three outcomes. If both direction slots are empty it
                        // fills them at 0.707 × Variation; if both are set it fills the two repeat
                        // slots; if exactly one is set, only MultiDir records the variation, and
                        // the direction slots keep their values.
                        if (vector[Xneg + offset] == 0 && vector[Ypos + offset] == 0)
                        {
                            vector[Xneg + offset] = sym.Variation * 0.707;
                            vector[Ypos + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xneg + offset] != 0 && vector[Ypos + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepY + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                    case 6: //ZU
                    case 12://VU
                        if (vector[Xpos + offset] == 0 && vector[Yneg + offset] == 0)
                        {
                            vector[Xpos + offset] = sym.Variation * 0.707;
                            vector[Yneg + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xpos + offset] != 0 && vector[Yneg + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepY + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                    case 3: //NH
                    case 15://PH
                        if (vector[Xneg + offset] == 0)
                            vector[Xneg + offset] = sym.Variation;
                        else
                            vector[RepX + offset] = sym.Variation;
                        break;
                    case 7: //ZH
                    case 11://VH
                        if (vector[Xpos + offset] == 0)
                            vector[Xpos + offset] = sym.Variation;
                        else
                            vector[RepX + offset] = sym.Variation;
                        break;
                    case 4: //NO
                    case 14://PO
                        if (vector[Xneg + offset] == 0 && vector[Yneg + offset] == 0)
                        {
                            vector[Xneg + offset] = sym.Variation * 0.707;
                            vector[Yneg + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xneg + offset] != 0 && vector[Yneg + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepY + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                    case 8:    //ZO
                    case 10:    //VO
                        if (vector[Xpos + offset] == 0 && vector[Ypos + offset] == 0)
                        {
                            vector[Xpos + offset] = sym.Variation * 0.707;
                            vector[Ypos + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xpos + offset] != 0 && vector[Ypos + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepY + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                }
            }
        }

        /// <summary>
        /// Forward/backward counterpart of the up/down helper, working on the X and Z axes. Symbols
        /// 2 and 5 handle rotations 1 to 8 only, and 3 and 6 cover all rotations through a default.
        /// Symbol 4 sets MultiDir, 7 to 12 set MultiDir and Bend, and any other symbol goes to
        /// Circle.
        /// </summary>
        private void SetVectorForStraightForwardBackwardMovement(SFSymbol sym)
        {
            switch (sym.Symbol)
            {
                case 1:
                    SetVectorForStraightSingleForwardBackwardMovement(sym);
                    break;
                case 2:
                case 5:
                    double variationFactor = sym.Symbol < 5 ? 1 : 2;
                    // Besides the scaled repeat value, these branches set both ends of the axis,
                    // for example Zpos and Zneg, to depthFactor (1). Diagonal rotations split that
                    // over X and Z at about 0.707 per slot.
                    double depthFactor = 1.0;
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        // Rotations above 8 match no case here, so for symbols 2 and 5 they leave
                        // the hand block unchanged.
                        switch (sym.Rotation)
                        {
                            case 1:     //NB 
                                vector[RepZ + offset] = sym.Variation * variationFactor;
                                vector[Zpos + offset] = depthFactor;
                                vector[Zneg + offset] = depthFactor;
                                break;
                            case 5: //ZB
                                vector[RepZ + offset] = sym.Variation * variationFactor;
                                vector[Zneg + offset] = depthFactor;
                                vector[Zpos + offset] = depthFactor;
                                break;
                            case 3: //NH
                                vector[RepX + offset] = sym.Variation * variationFactor;
                                vector[Xneg + offset] = depthFactor;
                                vector[Xpos + offset] = depthFactor;
                                break;
                            case 7: //ZH
                                vector[RepX + offset] = sym.Variation * variationFactor;
                                vector[Xpos + offset] = depthFactor;
                                vector[Xneg + offset] = depthFactor;
                                break;
                            case 2: //NU
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[Xneg + offset] = depthFactor * 0.707;
                                vector[Zpos + offset] = depthFactor * 0.707;
                                vector[Xpos + offset] = depthFactor * 0.707;
                                vector[Zneg + offset] = depthFactor * 0.707;
                                break;
                            case 6: //ZU
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[Xpos + offset] = depthFactor * 0.707;
                                vector[Zneg + offset] = depthFactor * 0.707;
                                vector[Xneg + offset] = depthFactor * 0.707;
                                vector[Zpos + offset] = depthFactor * 0.707;
                                break;
                            case 4: //NO
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[Xneg + offset] = depthFactor * 0.7;
                                vector[Zneg + offset] = depthFactor * 0.707;
                                vector[Xpos + offset] = depthFactor * 0.7;
                                vector[Zpos + offset] = depthFactor * 0.707;
                                break;
                            case 8: //ZO
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[Xpos + offset] = depthFactor * 0.7;
                                vector[Zpos + offset] = depthFactor * 0.707;
                                vector[Xneg + offset] = depthFactor * 0.7;
                                vector[Zneg + offset] = depthFactor * 0.707;
                                break;
                        }
                    }
                    break;
                case 3:
                case 6:
                    variationFactor = sym.Symbol < 5 ? 1 : 2;
                    depthFactor = 1.0;
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        switch (sym.Rotation)
                        {
                            case 1: //NB 
                            case 9: //VB
                                vector[RepZ + offset] = sym.Variation * variationFactor;
                                // Both axis ends are marked only for Variation 1 or 2; Variation 3
                                // sets RepZ alone, to 3 or to 6 for symbol 6.
                                if (sym.Variation <= 2)
                                {
                                    vector[Zpos + offset] = depthFactor;
                                    vector[Zneg + offset] = depthFactor;
                                }
                                break;
                            case 5: //ZB
                            case 13: //PB
                                vector[RepZ + offset] = sym.Variation * variationFactor;
                                if (sym.Variation <= 2)
                                {
                                    vector[Zpos + offset] = depthFactor;
                                    vector[Zneg + offset] = depthFactor;
                                }
                                break;
                            case 3: //NH
                            case 7: //ZH
                            case 11://VH
                            case 15://PH
                                vector[RepX + offset] = sym.Variation * variationFactor;
                                if (sym.Variation <= 2)
                                {
                                    vector[Xneg + offset] = depthFactor;
                                    vector[Xpos + offset] = depthFactor;
                                }
                                break;
                            case 2:  //NU
                            case 6: //ZU
                            case 12://VU
                            case 16://PU
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                if (sym.Variation <= 2)
                                {
                                    vector[Xneg + offset] = depthFactor * 0.707;
                                    vector[Zpos + offset] = depthFactor * 0.707;
                                    vector[Xpos + offset] = depthFactor * 0.707;
                                    vector[Zneg + offset] = depthFactor * 0.707;
                                }
                                break;
                            default:
                                // Every rotation not listed above, including 4 and 8, takes this
                                // diagonal form with 0.7 on the X ends and 0.707 on the Z ends.
                                vector[RepZ + offset] = sym.Variation * 0.707 * variationFactor;
                                vector[RepX + offset] = sym.Variation * 0.707 * variationFactor;
                                if (sym.Variation <= 2)
                                {
                                    vector[Xneg + offset] = depthFactor * 0.7;
                                    vector[Zneg + offset] = depthFactor * 0.707;
                                    vector[Xpos + offset] = depthFactor * 0.7;
                                    vector[Zpos + offset] = depthFactor * 0.707;
                                }
                                break;
                        }
                    }
                    break;
                case 4:
                    // Unlike up/down symbol 4, which sets Cross, forward/backward symbol 4 sets
                    // MultiDir to a fixed 1.
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        double magnitude = 1.0;
                        vector[MultiDir + offset] = magnitude;
                    }
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        vector[MultiDir + offset] = sym.Variation;
                        // As in the up/down case, symbols 7 to 12 store Bend as Symbol - 6.
                        vector[Bend + offset] = sym.Symbol - 6;
                    }
                    // Curve is the constant 11, so only symbols 11 and 12 also place a single
                    // forward/backward arrow after MultiDir and Bend are set.
                    if (sym.Symbol >= Curve)
                        SetVectorForStraightSingleForwardBackwardMovement(sym);
                    break;
                default:
                    // Any symbol outside 1 to 12 only adds its variation to the Circle slot.
                    foreach (int hi in HandList(sym.Fill))
                    {             // add arrow symbol if circle representing ellipse
                        Int32 offset = Arrows * hi;
                        vector[Circle + offset] = sym.Variation;
                    }
                    break;
            }
        }

        /// <summary>
        /// Places one forward/backward arrow by rotation, handling rotations 1 to 8 only. As with
        /// up/down, a direction slot that is already set sends the value to the repeat slot, and
        /// diagonals choose between direction, repeat and MultiDir slots by how many of their pair
        /// are already set.
        /// </summary>
        private void SetVectorForStraightSingleForwardBackwardMovement(SFSymbol sym)
        {
            foreach (int hi in HandList(sym.Fill))
            {
                var offset = Arrows * hi;
                switch (sym.Rotation)
                {
                    case 1: //NB
                        if (vector[Zpos + offset] == 0)
                            vector[Zpos + offset] = sym.Variation;
                        else
                            vector[RepZ + offset] = sym.Variation;
                        break;
                    case 5: //ZB
                        if (vector[Zneg + offset] == 0)
                            vector[Zneg + offset] = sym.Variation;
                        else
                            vector[RepZ + offset] = sym.Variation;
                        break;
                    case 2: //NU
                        if (vector[Xneg + offset] == 0 && vector[Zpos + offset] == 0)
                        {
                            vector[Xneg + offset] = sym.Variation * 0.707;
                            vector[Zpos + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xneg + offset] != 0 && vector[Zpos + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepZ + offset] = sym.Variation * 0.707;
                        }
                        else
                        {
                            // In the mixed case, NU resets its pair to 0 before setting MultiDir.
                            // If Xneg was 1 and Zpos 0, both end at 0 and MultiDir holds the
                            // variation.
                            vector[Xneg + offset] = 0;
                            vector[Zpos + offset] = 0;
                            vector[MultiDir + offset] = sym.Variation;
                        }
                        break;
                    case 6: //ZU
                        if (vector[Xpos + offset] == 0 && vector[Zneg + offset] == 0)
                        {
                            vector[Xpos + offset] = sym.Variation * 0.707;
                            vector[Zneg + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xpos + offset] != 0 && vector[Zneg + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepZ + offset] = sym.Variation * 0.707;
                        }
                        else
                        {
                            // As for NU, only the pair checked above is cleared.
                            vector[Xpos + offset] = 0;
                            vector[Zneg + offset] = 0;
                            vector[MultiDir + offset] = sym.Variation;
                        }
                        break;
                    case 3: //NH
                        if (vector[Xneg + offset] == 0)
                            vector[Xneg + offset] = sym.Variation;
                        else
                            vector[RepX + offset] = sym.Variation;
                        break;
                    case 7: //ZH
                        if (vector[Xpos + offset] == 0)
                            vector[Xpos + offset] = sym.Variation;
                        else
                            vector[RepX + offset] = sym.Variation;
                        break;
                    case 4: //NO
                        if (vector[Xneg + offset] == 0 && vector[Zneg + offset] == 0)
                        {
                            vector[Xneg + offset] = sym.Variation * 0.707;
                            vector[Zneg + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xneg + offset] != 0 && vector[Zneg + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepZ + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                    case 8:   //ZO
                        if (vector[Xpos + offset] == 0 && vector[Zpos + offset] == 0)
                        {
                            vector[Xpos + offset] = sym.Variation * 0.707;
                            vector[Zpos + offset] = sym.Variation * 0.707;
                        }
                        else if (vector[Xpos + offset] != 0 && vector[Zpos + offset] != 0)
                        {
                            vector[RepX + offset] = sym.Variation * 0.707;
                            vector[RepZ + offset] = sym.Variation * 0.707;
                        }
                        else
                            vector[MultiDir + offset] = sym.Variation;
                        break;
                }
            }

        }
        /// <summary>
        /// Handles straight diagonal symbols 1 to 4 for rotations 1, 2, 4, 5, 6 and 8. Two-axis
        /// rotations use 0.707, about 1/√2, and three-axis ones use 0.577, about 1/√3, so the
        /// written slots keep roughly the symbol's length: Variation 2 gives 1.154 per axis, and
        /// √(3 × 1.154²) ≈ 2. Direction slots are overwritten, not accumulated.
        /// </summary>
        private void SetVectorForStraightDiagonalMovement(SFSymbol sym)
        {
            switch (sym.Symbol)
            {
                case 1: // Straight away from body
                case 3: // zigzag up and down away from body
                    // Symbols 1 and 3 share this branch and push toward Zpos. Rotations 3 and 7
                    // and any rotation above 8 write nothing, and symbols outside 1 to 4 are
                    // ignored.
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        switch (sym.Rotation)
                        {
                            case 1: //NB
                                vector[Ypos + offset] = sym.Variation * 0.707;
                                vector[Zpos + offset] = sym.Variation * 0.707;
                                // The test runs after the write above, and when it holds, the
                                // repeat slots get the same per-axis value.
                                if ((vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0) ||
                                    (vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepY + offset] = sym.Variation * 0.707;
                                    vector[RepZ + offset] = sym.Variation * 0.707;
                                }
                                break;
                            case 5: //ZB
                                vector[Yneg + offset] = sym.Variation * 0.707;
                                vector[Zpos + offset] = sym.Variation * 0.707;
                                if ((vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0) ||
                                    (vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepY + offset] = sym.Variation * 0.707;
                                    vector[RepZ + offset] = sym.Variation * 0.707;
                                }
                                break;
                            case 2: //NU
                                vector[Xneg + offset] = sym.Variation * 0.577;
                                vector[Ypos + offset] = sym.Variation * 0.577;
                                vector[Zpos + offset] = sym.Variation * 0.577;
                                if ((vector[Xneg + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0) ||
                                   (vector[Xpos + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 4: //NO
                                vector[Xneg + offset] = sym.Variation * 0.577;
                                vector[Yneg + offset] = sym.Variation * 0.577;
                                vector[Zpos + offset] = sym.Variation * 0.577;
                                if ((vector[Xneg + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0) ||
                                   (vector[Xpos + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 6: //ZU
                                vector[Xpos + offset] = sym.Variation * 0.577;
                                vector[Yneg + offset] = sym.Variation * 0.577;
                                vector[Zpos + offset] = sym.Variation * 0.577;
                                if ((vector[Xpos + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0) ||
                                   (vector[Xneg + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 8: //ZO
                                vector[Xpos + offset] = sym.Variation * 0.577;
                                vector[Ypos + offset] = sym.Variation * 0.577;
                                vector[Zpos + offset] = sym.Variation * 0.577;
                                if ((vector[Xpos + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0) ||
                                   (vector[Xneg + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                        }
                    }
                    break;
                case 2:
                case 4:
                    // Symbols 2 and 4 mirror symbols 1 and 3 with Zneg in place of Zpos and the
                    // same X/Y handling per rotation.
                    foreach (int hi in HandList(sym.Fill))
                    {
                        var offset = Arrows * hi;
                        switch (sym.Rotation)
                        {
                            case 1: //NB
                                vector[Ypos + offset] = sym.Variation * 0.707;
                                vector[Zneg + offset] = sym.Variation * 0.707;
                                if ((vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0) ||
                                    (vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepY + offset] = sym.Variation * 0.707;
                                    vector[RepZ + offset] = sym.Variation * 0.707;
                                }
                                break;
                            case 5: //ZB
                                vector[Yneg + offset] = sym.Variation * 0.707;
                                vector[Zneg + offset] = sym.Variation * 0.707;
                                if ((vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0) ||
                                    (vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepY + offset] = sym.Variation * 0.707;
                                    vector[RepZ + offset] = sym.Variation * 0.707;
                                }
                                break;
                            case 2: //NU
                                vector[Xneg + offset] = sym.Variation * 0.577;
                                vector[Ypos + offset] = sym.Variation * 0.577;
                                vector[Zneg + offset] = sym.Variation * 0.577;
                                if ((vector[Xneg + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0) ||
                                   (vector[Xpos + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 4: //NO
                                vector[Xneg + offset] = sym.Variation * 0.577;
                                vector[Yneg + offset] = sym.Variation * 0.577;
                                vector[Zneg + offset] = sym.Variation * 0.577;
                                if ((vector[Xneg + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0) ||
                                   (vector[Xpos + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 6: //ZU
                                vector[Xpos + offset] = sym.Variation * 0.577;
                                vector[Yneg + offset] = sym.Variation * 0.577;
                                vector[Zneg + offset] = sym.Variation * 0.577;
                                if ((vector[Xpos + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zneg + offset] != 0) ||
                                   (vector[Xneg + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                            case 8: //ZO
                                vector[Xpos + offset] = sym.Variation * 0.577;
                                vector[Ypos + offset] = sym.Variation * 0.577;
                                vector[Zneg + offset] = sym.Variation * 0.577;
                                if ((vector[Xpos + offset] != 0 && vector[Ypos + offset] != 0 && vector[Zneg + offset] != 0) ||
                                   (vector[Xneg + offset] != 0 && vector[Yneg + offset] != 0 && vector[Zpos + offset] != 0))
                                {
                                    vector[RepX + offset] = sym.Variation * 0.577;
                                    vector[RepY + offset] = sym.Variation * 0.577;
                                    vector[RepZ + offset] = sym.Variation * 0.577;
                                }
                                break;
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Each circular symbol adds its variation to Circle and to exactly one subtype slot per
        /// listed hand.
        /// </summary>
        private void SetVectorForCircularMovement(SFSymbol sym)
        {
            foreach (int hi in HandList(sym.Fill))
            {
                var offset = Arrows * hi;
                vector[Circle + offset] = sym.Variation;
                // Symbols 2 and below and symbol 5 go to CircleWallPlane, 3, 4 and 6 go to
                // CircleHitsWall, and 7 and above go to CircleOther. For example, Symbol 6 with
                // Variation 2 sets Circle and CircleHitsWall to 2.
                if (sym.Symbol <= 2)
                    vector[CircleWallPlane + offset] = sym.Variation;  //Closed Wall Plane
                else if (sym.Symbol <= 4)
                    vector[CircleHitsWall + offset] = sym.Variation; //Closed Hits Wall
                else if (sym.Symbol <= 5)
                    vector[CircleWallPlane + offset] = sym.Variation;
                else if (sym.Symbol <= 6)
                    vector[CircleHitsWall + offset] = sym.Variation;
                else
                    vector[CircleOther + offset] = sym.Variation;  // Other circular
            }

        }

        /// <summary>
        /// Only marks the Curve slot. SetVectorForMovement always calls this before any finer
        /// curved or wavy handling, so that handling adds to the block rather than replacing Curve.
        /// </summary>
        private void SetVectorForCurvedMovement(SFSymbol sym)
        {   // Curved movements could be singular one arm or two arms
            foreach (int hi in HandList(sym.Fill))
            {
                var offset = Arrows * hi;
                vector[Curve + offset] = sym.Variation;
            }
        }

        private void SetVectorForCurvesFloorPlane(SFSymbol sym) //curve with curved open arrow symbol
        {   // Different vertical orientations with only one of the variation set
            // For Variation 1 to 4, the variation itself goes into one X or Z slot chosen by
            // rotation. Rotations outside 1 to 16 write nothing.
            if (sym.Variation < 5)
            {
                foreach (int hi in HandList(sym.Fill))
                {
                    var offset = Arrows * hi;
                    switch (sym.Rotation)
                    {
                        case 1: //H -> Xneg
                        case 7: //ZH 
                        case 8: //ZO 
                        case 11:
                        case 12:
                        case 13://PH 
                            vector[Xneg + offset] = sym.Variation;
                            break;
                        case 2: //U -> Zneg
                        case 10://VO
                            vector[Zneg + offset] = sym.Variation;
                            break;
                        case 3: //N -> Xpos
                        case 4: //NO 
                        case 5: //Z 
                        case 9: //VB
                        case 15:
                        case 16://PU
                            vector[Xpos + offset] = sym.Variation;
                            break;
                        case 6: //ZU -> Zpos
                        case 14://PO
                            vector[Zpos + offset] = sym.Variation;
                            break;
                    }
                }
            }
            else // Different vertical orientations with both of the variation set and 0 and 1
            {
                // For Variation 5 and above, only the X axis is used, with a fixed 1 in Xpos or
                // Xneg, so the variation size is not kept.
                foreach (int hi in HandList(sym.Fill))
                {
                    var offset = Arrows * hi;
                    switch (sym.Rotation)
                    {
                        case 1: //H -> Xpos
                        case 2: //U 
                        case 3: //N 
                        case 4: //NO 
                        case 6: //ZU 
                        case 13://PH 
                        case 15://PB 
                        case 16://PU 
                            vector[Xpos + offset] = 1;
                            break;
                        case 5: //Z -> Xneg
                        case 7: //ZH 
                        case 8: //ZO 
                        case 9: //VB 
                        case 10://VO 
                        case 11://V 
                        case 12://VU 
                        case 14://PO 
                            vector[Xneg + offset] = 1;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Wave symbols 2 to 4 store fixed magnitudes that ignore the variation: 1 on a single axis
        /// or 0.707 on an X/Z pair. The rotation alone picks the slots, and rotations outside 1 to
        /// 16 write nothing.
        /// </summary>
        private void SetVectorForWavesFloorPlane(SFSymbol sym)
        {   // Different vertical orientations that moves exclusively down-to-up or up-to-down

            foreach (int hi in HandList(sym.Fill))
            {
                var offset = Arrows * hi;
                switch (sym.Rotation)
                {
                    case 1: //Horizontal
                    case 13:
                        vector[Xneg + offset] = 1;
                        break;
                    case 5: //Horizontal
                    case 9:
                        vector[Xpos + offset] = 1;
                        break;
                    case 2: //U -> Xneg, Zneg
                    case 12://VU
                        // Both slots get 0.707, so the pair has about unit length, matching the
                        // single-axis cases.
                        vector[Xneg + offset] = 0.707;
                        vector[Zneg + offset] = 0.707;
                        break;
                    case 6: //ZU
                    case 16://PU
                        vector[Xpos + offset] = 0.707;
                        vector[Zpos + offset] = 0.707;
                        break;
                    case 3: //N -> Zneg
                    case 11://VH
                        vector[Zneg + offset] = 1.0;
                        break;
                    case 7: //ZH 
                    case 15:
                        vector[Zpos + offset] = 1.0;
                        break;
                    case 4: //NO 
                    case 10://VO
                        vector[Xpos + offset] = 0.707;
                        vector[Zneg + offset] = 0.707;
                        break;
                    case 8: //ZO
                    case 14://PO
                        vector[Xneg + offset] = 0.707;
                        vector[Zpos + offset] = 0.707;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// ISWA symbol categories, numbered as ISWA.CAT_*.
    /// </summary>
    internal enum SymbolCats
    {
        /// <summary>
        /// SetVector compares each symbol's category with these two values; a category equal to
        /// neither is skipped.
        /// </summary>
        Movements = ISWA.CAT_MOVEMENT,
        Dynamics = ISWA.CAT_DYNAMICS
    }

    /// <summary>
    /// ISWA groups of the movement category.
    /// </summary>
    internal enum MovementGroups
    {
        /// <summary>
        /// These values are compared with each symbol's Group in SetVectorForMovement, including
        /// the byte casts used for the curved up/down and wavy checks.
        /// </summary>
        Contact = 1,
        FingerMovement = 2,
        StraightUpDownMovement = 3,
        StraightDiagonalMovement = 4,
        StraightForwardBackwardMovement = 5,
        CurvedUpDownMovement = 6,
        CurvedForwardBackwardMovement = 7,
        CurvedAngularMovement = 8,
        CurvedWavyMovement = 9,
        CircularMovement = 10
    }

    /// <summary>
    /// Fill bits of a movement symbol: which hand it belongs to.
    /// </summary>
    [Flags]
    internal enum FillValues
    {
        /// <summary>
        /// HandList tests each bit separately, so a fill with both bits set applies the symbol to
        /// both hand blocks.
        /// </summary>
        PrimaryHand = 1,
        SecondaryHand = 2
    }
}
