using System;
using System.Collections.Generic;

namespace DalveVex
{
    /// <summary>
    /// Packs a symbol code into one 32-bit value: category in bits 28–31, group 24–27, symbol
    /// 16–23, variation 12–15, fill 8–11, rotation 0–7. The six fields cover all 32 bits, so the
    /// text form and the number convert back and forth without loss.
    /// </summary>
    class SSS
    {
        /// <summary>
        /// Indexed as [group - 1][symbol - 1] and read only for category 2 codes. Rows differ in
        /// length, so each row must cover every symbol number of its group. A -1 entry is passed
        /// back unchanged by GetMaxRotation.
        /// </summary>
        public static int[][] maxRotations =    { new int[] {   1, 4, 4, 1, 4, 5, 1, 4, 4, 1, 4, 4, 1, 4, 4, 8, 4 },
                                                  new int[] {   1, 4, 16, 1, 4, 16, 8, 8, 16, 8, 8, 8, 8 },
                                                  new int[] {   8, 8, 16, 16, 8, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 8, 16 },
                                                  new int[] {   8, 8, 8, 8 },
                                                  new int[] {   8, 8, 16, 16, 8, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 8 },
                                                  new int[] {   16, 16,  16, 16,  16, 16, 16, 16,  16, 16, 16 },
                                                  new int[] {  -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 },
                                                  new int[] {  -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 },
                                                  new int[] {  -1, -1, -1, -1, -1, -1, -1, -1 },
                                                  new int[] {  16, 16, 16, 16, 16,  -1, -1,  8 } };


        /// <summary>
        /// Key is category * 10 + group, so group must stay below 10 for keys to be unique;
        /// category 4, group 3 gives 43. Each value is the serial of the group's first base symbol.
        /// It is also the multiplier base for baseSymbol keys: 12 maps to 15, and baseSymbol[15 *
        /// 60 + 1] is 15.
        /// </summary>
        private static Dictionary<int, int> symbolgroup = new Dictionary<int, int>()
        {
            { 11	,1 },
            { 12	,15 },
            { 13	,31 },
            { 14	,69 },
            { 15	,77 },
            { 16	,135 },
            { 17	,165 },
            { 18	,187 },
            { 19	,206 },
            { 20	,246 },
            { 21	,262 },
            { 22	,279 },
            { 23	,299 },
            { 24	,342 },
            { 25	,358 },
            { 26	,393 },
            { 27	,423 },
            { 28	,440 },
            { 29	,470 },
            { 30	,484 },
            { 31	,504 },
            { 41	,512 },
            { 42	,523 },
            { 43	,555 },
            { 44	,572 },
            { 45	,602 },
            { 51	,622 },
            { 52	,631 },
            { 61	,640 },
            { 71	,648 }
        };

        /// <summary>
        /// Key is the symbolgroup value * 60 + the base symbol number, so base symbol numbers must
        /// stay in 1–59 or keys spill into the next group. Values are serials that rise with the
        /// key. A gap such as 279 to 281 leaves room for a second variation, since SerialBaseSymbol
        /// adds variation - 1.
        /// </summary>
        private static Dictionary<int, int> baseSymbol = new Dictionary<int, int>()
        {
            { 61	,	1 },
            { 62	,	2 },
            { 63	,	3 },
            { 64	,	4 },
            { 65	,	5 },
            { 66	,	6 },
            { 67	,	7 },
            { 68	,	8 },
            { 69	,	9 },
            { 70	,	10 },
            { 71	,	11 },
            { 72	,	12 },
            { 73	,	13 },
            { 74	,	14 },
            { 901	,	15 },
            { 902	,	16 },
            { 903	,	17 },
            { 904	,	18 },
            { 905	,	19 },
            { 906	,	20 },
            { 907	,	21 },
            { 908	,	22 },
            { 909	,	23 },
            { 910	,	24 },
            { 911	,	25 },
            { 912	,	26 },
            { 913	,	27 },
            { 914	,	28 },
            { 915	,	29 },
            { 916	,	30 },
            { 1861	,	31 },
            { 1862	,	32 },
            { 1863	,	33 },
            { 1864	,	34 },
            { 1865	,	35 },
            { 1866	,	36 },
            { 1867	,	37 },
            { 1868	,	38 },
            { 1869	,	39 },
            { 1870	,	40 },
            { 1871	,	41 },
            { 1872	,	42 },
            { 1873	,	43 },
            { 1874	,	44 },
            { 1875	,	45 },
            { 1876	,	46 },
            { 1877	,	47 },
            { 1878	,	48 },
            { 1879	,	49 },
            { 1880	,	50 },
            { 1881	,	51 },
            { 1882	,	52 },
            { 1883	,	53 },
            { 1884	,	54 },
            { 1885	,	55 },
            { 1886	,	56 },
            { 1887	,	57 },
            { 1888	,	58 },
            { 1889	,	59 },
            { 1890	,	60 },
            { 1891	,	61 },
            { 1892	,	62 },
            { 1893	,	63 },
            { 1894	,	64 },
            { 1895	,	65 },
            { 1896	,	66 },
            { 1897	,	67 },
            { 1898	,	68 },
            { 4141	,	69 },
            { 4142	,	70 },
            { 4143	,	71 },
            { 4144	,	72 },
            { 4145	,	73 },
            { 4146	,	74 },
            { 4147	,	75 },
            { 4148	,	76 },
            { 4621	,	77 },
            { 4622	,	78 },
            { 4623	,	79 },
            { 4624	,	80 },
            { 4625	,	81 },
            { 4626	,	82 },
            { 4627	,	83 },
            { 4628	,	84 },
            { 4629	,	85 },
            { 4630	,	86 },
            { 4631	,	87 },
            { 4632	,	88 },
            { 4633	,	89 },
            { 4634	,	90 },
            { 4635	,	91 },
            { 4636	,	92 },
            { 4637	,	93 },
            { 4638	,	94 },
            { 4639	,	95 },
            { 4640	,	96 },
            { 4641	,	97 },
            { 4642	,	98 },
            { 4643	,	99 },
            { 4644	,	100 },
            { 4645	,	101 },
            { 4646	,	102 },
            { 4647	,	103 },
            { 4648	,	104 },
            { 4649	,	105 },
            { 4650	,	106 },
            { 4651	,	107 },
            { 4652	,	108 },
            { 4653	,	109 },
            { 4654	,	110 },
            { 4655	,	111 },
            { 4656	,	112 },
            { 4657	,	113 },
            { 4658	,	114 },
            { 4659	,	115 },
            { 4660	,	116 },
            { 4661	,	117 },
            { 4662	,	118 },
            { 4663	,	119 },
            { 4664	,	120 },
            { 4665	,	121 },
            { 4666	,	122 },
            { 4667	,	123 },
            { 4668	,	124 },
            { 4669	,	125 },
            { 4670	,	126 },
            { 4671	,	127 },
            { 4672	,	128 },
            { 4673	,	129 },
            { 4674	,	130 },
            { 4675	,	131 },
            { 4676	,	132 },
            { 4677	,	133 },
            { 4678	,	134 },
            { 8101	,	135 },
            { 8102	,	136 },
            { 8103	,	137 },
            { 8104	,	138 },
            { 8105	,	139 },
            { 8106	,	140 },
            { 8107	,	141 },
            { 8108	,	142 },
            { 8109	,	143 },
            { 8110	,	144 },
            { 8111	,	145 },
            { 8112	,	146 },
            { 8113	,	147 },
            { 8114	,	148 },
            { 8115	,	149 },
            { 8116	,	150 },
            { 8117	,	151 },
            { 8118	,	152 },
            { 8119	,	153 },
            { 8120	,	154 },
            { 8121	,	155 },
            { 8122	,	156 },
            { 8123	,	157 },
            { 8124	,	158 },
            { 8125	,	159 },
            { 8126	,	160 },
            { 8127	,	161 },
            { 8128	,	162 },
            { 8129	,	163 },
            { 8130	,	164 },
            { 9901	,	165 },
            { 9902	,	166 },
            { 9903	,	167 },
            { 9904	,	168 },
            { 9905	,	169 },
            { 9906	,	170 },
            { 9907	,	171 },
            { 9908	,	172 },
            { 9909	,	173 },
            { 9910	,	174 },
            { 9911	,	175 },
            { 9912	,	176 },
            { 9913	,	177 },
            { 9914	,	178 },
            { 9915	,	179 },
            { 9916	,	180 },
            { 9917	,	181 },
            { 9918	,	182 },
            { 9919	,	183 },
            { 9920	,	184 },
            { 9921	,	185 },
            { 9922	,	186 },
            { 11221	,	187 },
            { 11222	,	188 },
            { 11223	,	189 },
            { 11224	,	190 },
            { 11225	,	191 },
            { 11226	,	192 },
            { 11227	,	193 },
            { 11228	,	194 },
            { 11229	,	195 },
            { 11230	,	196 },
            { 11231	,	197 },
            { 11232	,	198 },
            { 11233	,	199 },
            { 11234	,	200 },
            { 11235	,	201 },
            { 11236	,	202 },
            { 11237	,	203 },
            { 11238	,	204 },
            { 11239	,	205 },
            { 12361	,	206 },
            { 12362	,	207 },
            { 12363	,	208 },
            { 12364	,	209 },
            { 12365	,	210 },
            { 12366	,	211 },
            { 12367	,	212 },
            { 12368	,	213 },
            { 12369	,	214 },
            { 12370	,	215 },
            { 12371	,	216 },
            { 12372	,	217 },
            { 12373	,	218 },
            { 12374	,	219 },
            { 12375	,	220 },
            { 12376	,	221 },
            { 12377	,	222 },
            { 12378	,	223 },
            { 12379	,	224 },
            { 12380	,	225 },
            { 12381	,	226 },
            { 12382	,	227 },
            { 12383	,	228 },
            { 12384	,	229 },
            { 12385	,	230 },
            { 12386	,	231 },
            { 12387	,	232 },
            { 12388	,	233 },
            { 12389	,	234 },
            { 12390	,	235 },
            { 12391	,	236 },
            { 12392	,	237 },
            { 12393	,	238 },
            { 12394	,	239 },
            { 12395	,	240 },
            { 12396	,	241 },
            { 12397	,	242 },
            { 12398	,	243 },
            { 12399	,	244 },
            { 12400	,	245 },
            { 14761	,	246 },
            { 14762	,	247 },
            { 14763	,	248 },
            { 14764	,	249 },
            { 14765	,	250 },
            { 14766	,	251 },
            { 14767	,	252 },
            { 14768	,	253 },
            { 14769	,	254 },
            { 14770	,	255 },
            { 14771	,	256 },
            { 14772	,	257 },
            { 14773	,	258 },
            { 14774	,	259 },
            { 14775	,	260 },
            { 14776	,	261 },
            { 15721	,	262 },
            { 15722	,	263 },
            { 15723	,	264 },
            { 15724	,	265 },
            { 15725	,	266 },
            { 15726	,	267 },
            { 15727	,	268 },
            { 15728	,	269 },
            { 15729	,	270 },
            { 15730	,	271 },
            { 15731	,	272 },
            { 15732	,	273 },
            { 15733	,	274 },
            { 15734	,	275 },
            { 15735	,	276 },
            { 15736	,	277 },
            { 15737	,	278 },
            { 16741	,	279 },
            { 16742	,	281 },
            { 16743	,	283 },
            { 16744	,	284 },
            { 16745	,	286 },
            { 16746	,	288 },
            { 16747	,	289 },
            { 16748	,	290 },
            { 16749	,	292 },
            { 16750	,	294 },
            { 16751	,	296 },
            { 16752	,	297 },
            { 16753	,	298 },
            { 17941	,	299 },
            { 17942	,	304 },
            { 17943	,	306 },
            { 17944	,	308 },
            { 17945	,	309 },
            { 17946	,	311 },
            { 17947	,	313 },
            { 17948	,	316 },
            { 17949	,	320 },
            { 17950	,	323 },
            { 17951	,	326 },
            { 17952	,	329 },
            { 17953	,	332 },
            { 17954	,	333 },
            { 17955	,	334 },
            { 17956	,	335 },
            { 17957	,	336 },
            { 17958	,	337 },
            { 17959	,	338 },
            { 17960	,	339 },
            { 20521	,	342 },
            { 20522	,	346 },
            { 20523	,	350 },
            { 20524	,	354 },
            { 21481	,	358 },
            { 21482	,	363 },
            { 21483	,	365 },
            { 21484	,	367 },
            { 21485	,	368 },
            { 21486	,	370 },
            { 21487	,	372 },
            { 21488	,	373 },
            { 21489	,	376 },
            { 21490	,	377 },
            { 21491	,	380 },
            { 21492	,	383 },
            { 21493	,	386 },
            { 21494	,	387 },
            { 21495	,	388 },
            { 21496	,	389 },
            { 21497	,	390 },
            { 21498	,	391 },
            { 21499	,	392 },
            { 23581	,	393 },
            { 23582	,	397 },
            { 23583	,	401 },
            { 23584	,	403 },
            { 23585	,	406 },
            { 23586	,	410 },
            { 23587	,	416 },
            { 23588	,	419 },
            { 23589	,	420 },
            { 23590	,	421 },
            { 23591	,	422 },
            { 25381	,	423 },
            { 25382	,	424 },
            { 25383	,	425 },
            { 25384	,	426 },
            { 25385	,	427 },
            { 25386	,	428 },
            { 25387	,	429 },
            { 25389	,	430 },
            { 25390	,	431 },
            { 25391	,	432 },
            { 25392	,	433 },
            { 25393	,	434 },
            { 25394	,	435 },
            { 25395	,	436 },
            { 25396	,	437 },
            { 26401	,	440 },
            { 26402	,	442 },
            { 26403	,	446 },
            { 26404	,	450 },
            { 26405	,	452 },
            { 26406	,	453 },
            { 26407	,	454 },
            { 26408	,	455 },
            { 26409	,	457 },
            { 26410	,	461 },
            { 26411	,	465 },
            { 26412	,	467 },
            { 26413	,	468 },
            { 26414	,	469 },
            { 28201	,	470 },
            { 28202	,	475 },
            { 28203	,	476 },
            { 28204	,	477 },
            { 28205	,	480 },
            { 28206	,	481 },
            { 28207	,	482 },
            { 28208	,	483 },
            { 29041	,	484 },
            { 29042	,	486 },
            { 29043	,	488 },
            { 29044	,	491 },
            { 29045	,	494 },
            { 29046	,	496 },
            { 29047	,	498 },
            { 29048	,	502 },
            { 30241	,	504 },
            { 30242	,	505 },
            { 30243	,	506 },
            { 30244	,	508 },
            { 30721	,	512 },
            { 30722	,	513 },
            { 30723	,	514 },
            { 30724	,	515 },
            { 30725	,	516 },
            { 30726	,	517 },
            { 30727	,	518 },
            { 30728	,	519 },
            { 30729	,	520 },
            { 30730	,	521 },
            { 31381	,	523 },
            { 31382	,	526 },
            { 31383	,	530 },
            { 31384	,	533 },
            { 31385	,	538 },
            { 31386	,	543 },
            { 31387	,	546 },
            { 31388	,	549 },
            { 31389	,	552 },
            { 31390	,	553 },
            { 31391	,	554 },
            { 33301	,	555 },
            { 33302	,	558 },
            { 33303	,	561 },
            { 33304	,	562 },
            { 33305	,	566 },
            { 33306	,	568 },
            { 33307	,	570 },
            { 34321	,	572 },
            { 34322	,	575 },
            { 34323	,	578 },
            { 34324	,	581 },
            { 34325	,	584 },
            { 34326	,	587 },
            { 34327	,	590 },
            { 34328	,	593 },
            { 34329	,	596 },
            { 34330	,	599 },
            { 34331	,	600 },
            { 36121	,	602 },
            { 36122	,	607 },
            { 36123	,	608 },
            { 36124	,	609 },
            { 36125	,	610 },
            { 36126	,	612 },
            { 36127	,	614 },
            { 36128	,	616 },
            { 36129	,	617 },
            { 36130	,	618 },
            { 36131	,	619 },
            { 36132	,	620 },
            { 36133	,	621 },
            { 37321	,	622 },
            { 37322	,	623 },
            { 37323	,	624 },
            { 37324	,	625 },
            { 37325	,	626 },
            { 37326	,	627 },
            { 37327	,	628 },
            { 37328	,	629 },
            { 37329	,	630 },
            { 37861	,	631 },
            { 37862	,	632 },
            { 37863	,	636 },
            { 37864	,	639 },
            { 38401	,	640 },
            { 38402	,	642 },
            { 38403	,	643 },
            { 38404	,	644 },
            { 38405	,	645 },
            { 38406	,	646 },
            { 38407	,	647 },
            { 38881	,	648 },
            { 38882	,	650 },
            { 38883	,	652 }
        };


        public static uint Fields2uint(int cat, int grp, int sym, int var, int fill, int rot)
        {
            uint sss = 0;

            // Fields are added, not masked, so each must fit its width or it carries into the
            // field above. Rotation and symbol take 0–255, the other fields 0–15. Category 8 or
            // more makes the int shift negative, and the uint cast keeps the same bits in an
            // unchecked context. Example: (2, 1, 5, 1, 1, 0) gives 0x21051100.
            sss = (uint)((cat << 28) + (grp << 24) + (sym << 16) + (var << 12) + (fill << 8) + rot);

            return sss;
        }
        
        public static void UInt2Fields (uint sss, out int cat, out int grp, out int sym, out int var, out int fil, out int rot)
        {
            // Shift before the cast: as an int the masked top nibble would be negative, while the
            // shifted value is at most 15.
            cat = (int)((sss & 0xf0000000) >> 28);
            // The remaining masks fit in a positive int, so casting before the shift gives the
            // same result.
            grp = (int)(sss & 0xf000000) >> 24;
            sym = (int)(sss & 0xff0000) >> 16;
            var = (int)(sss & 0xf000) >> 12;
            fil = (int)(sss & 0x0f00) >> 8;
            rot = (int)(sss & 0xff);
        }

        public static string ToString(int cat, int grp, int sym, int var, int fill, int rot)
        {
            // Widths are minimums, so 0x21051100 prints as 02-01-005-01-01-00 but a rotation above
            // 99 prints three digits. SssStr2Val still reads it because it splits on dashes, not
            // on fixed positions.
            string s = String.Format("{0:00}-{1:00}-{2:000}-{3:00}-{4:00}-{5:00}", cat, grp, sym, var, fill, rot);

            return s;
        }

        /// <summary>
        /// Inverse of SssStr2Val for every uint value, because each bit belongs to exactly one
        /// field.
        /// </summary>
        public static string ToString (uint sss)
        {
            int cat, grp, sym, var, fil, rot;

            UInt2Fields(sss, out cat, out grp, out sym, out var, out fil, out rot);

            string s = ToString(cat, grp, sym, var, fil, rot);

            return s;
        }

        /// <summary>
        /// Expects at least six dash-separated integers. Fewer parts throw
        /// IndexOutOfRangeException, a non-numeric part throws FormatException, and parts after the
        /// sixth are ignored. Leading zeros are accepted, so "02-01-005-01-01-00" gives 0x21051100.
        /// </summary>
        public static uint SssStr2Val(string sssStr)
        {
            string[] sssNums = sssStr.Split('-');

            uint val = Fields2uint(int.Parse(sssNums[0]), int.Parse(sssNums[1]), int.Parse(sssNums[2]), int.Parse(sssNums[3]), int.Parse(sssNums[4]), int.Parse(sssNums[5]));

            return val;
        }

        public static uint GetCategory(uint sss)
        {
            return (sss & 0xf0000000) >> 28;
        }

        public static uint GetRotation(uint sss)
        {
            return sss & 0xff;
        }

        public static uint GetGroup (uint sss)
        {
            return (sss & 0x0f000000) >> 24;
        }

        public static uint GetSymnum (uint sss)
        {
            return  (sss & 0x00ff0000) >> 16;
        }

        /// <summary>
        /// Replaces only the low 8 bits. rot must be 0–255, or its upper bits are ORed into fill
        /// and the fields above it.
        /// </summary>
        public static uint SubstituteRotation(uint sss, uint rot)
        {
            sss &= 0xffffff00;
            sss |= rot;

            return sss;
        }

        /// <summary>
        /// Returns 16 for category 1, the table value for category 2, and -1 for every other
        /// category, including 0.
        /// </summary>
        public static int GetMaxRotation(uint sss)
        {
            int maxRot = 16;

            uint category = GetCategory(sss);
            
            switch (category)
            {
                case 1:
                    {
                        maxRot = 16;

                        break;
                    }

                case 2:
                    {
                        uint group = GetGroup(sss);

                        uint symnum = GetSymnum(sss);

                        // Group and symbol number are 1-based here. A zero wraps the uint
                        // subtraction, and a group above 10 or a symbol past the end of its row
                        // also makes the index throw instead of returning a value.
                        maxRot = maxRotations[group - 1][symnum - 1];

                        break;
                    }

                default:
                    {
                        maxRot = -1;

                        break;
                    }
            }

            return maxRot;
        }

        /// <summary>
        /// Maps category, group, base symbol and variation to one serial through two table lookups.
        /// Example: (1, 2, 1, 3) reads symbolgroup[12] = 15, then baseSymbol[15 * 60 + 1 = 901] =
        /// 15, giving 15 + 3 - 1 = 17. Returns 0 when either lookup misses. Variation is added as
        /// given and is not checked against the next serial.
        /// </summary>
        public static int SerialBaseSymbol (int category, int group, int baseSymbol, int variation)
        {
            int sr = 0;
            int symGroup;
            int baseSym;

            // Group num is not unique, so we need both category and group to locate the correct symbolgroup
            if (symbolgroup.TryGetValue(category * 10 + group, out symGroup))
            {
                // Ditto base symbol
                if (SSS.baseSymbol.TryGetValue(symGroup * 60 + baseSymbol, out baseSym))
                {
                    // Variation is 1-based: variation 1 yields the base symbol's own serial.
                    sr = baseSym + variation - 1;
                }
            }

            return sr;
        }
    }
}
