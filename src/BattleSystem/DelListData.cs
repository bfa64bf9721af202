/*
 * Holds one side, no and gno triple for DelList; the default constructor gives side 0 and -1 for
 * both indexes.
 */
namespace BattleSystem {
    public class DelListData {
        public int delSide;
        public int delNo;
        public int delGno;

        public DelListData() {
            delSide = 0;
            delNo = -1;
            delGno = -1;
        }

        public DelListData(int side, int no, int gno) {
            delSide = side;
            delNo = no;
            delGno = gno;
        }
    }
}
