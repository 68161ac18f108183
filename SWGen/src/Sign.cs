/*
 * Holds one parsed item of the gloss text: its gloss, handshape fields, space, mod and nms text,
 * plus flags the parser sets for complements, signs before a '|' and signs before a '/'.
 */
namespace SWGen
{
    public class Sign
    {
        public string gloss;
        public string handshape;
        public string dHandshape;
        public string space;
        public string mod;
        public string nms;
        public bool isComplement;       //補完
        public bool isSimultaneous;
        public bool isHalfOfHoncurren;  //本公連携

        /// <summary>
        /// constructor
        /// </summary>
        public Sign()
        {
            isComplement = false;
            gloss = "";
            handshape = "";
            dHandshape = "";
            space = "";
            mod = "";
            nms = "";
            isSimultaneous = false;
            isHalfOfHoncurren = false;
        }
    }
}
