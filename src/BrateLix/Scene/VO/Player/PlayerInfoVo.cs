/*
 * Holds a player's profile, progression and currencies, mostly as properties over private fields.
 * When lingli, xiuwei or exp change, each also records an earlier value in a public cur field.
 * allcopper splits a combined total across copper and lockCopper. Most other setters either assign
 * directly or skip the write when the value is unchanged, which ends in the same state.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.VO.Player {

    public class PlayerInfoVo {

        public int level = 10;
        private int _exp;
        private int _expLim;
        public int liliang;
        public int minjie;
        public int zhili;
        public int fightingValue;
        public int lastSceneId;
        public int palyerId;
        public int tired = 20;             

        private int _rongyu;
        private int _fentshentai_rongyu;
        private int _gongxun;
        public int xiuweijingjie;
        public string guangzhi;
        public int attackSpeed;
        private int _glod;
        private int _copper;
        private int _lockCopper;
        private int _jifen;
        public int curExp;
        public float curLingli;
        private float _lingli;
        public int reSetTime = 100000;
        public Dictionary<int, WeaponVo> weaponList = new Dictionary<int, WeaponVo>();

        private VipVo _vipVo;

        private int _xiuwei;
        public int curXiuWei;

        private int _allcopper;
        private int _jingjiScore;
        private int _prestigeScore;
        private int _zhuXianRongru;//主线荣辱

        public VipVo vipVo {
            get {
                return _vipVo;
            }
            set {
                _vipVo = value;
            }
        }
        /// <summary>
        /// Runs only on a change. If curLingli is 0 or less it takes the new value, otherwise it
        /// takes the replaced one. From 0, setting 50 makes curLingli 50; setting 80 next makes
        /// curLingli 50 and lingli 80.
        /// </summary>
        public float lingli {
            get {
                return _lingli;
            }
            set {
                if (_lingli != value) {
                    if (curLingli > 0) {
                        curLingli = _lingli;
                    } else {
                        curLingli = value;
                    }
                    _lingli = value;
                }
            }
        }
        /// <summary>
        /// Same rule as lingli: the first change seeds curXiuWei with the new value, and later
        /// changes leave it holding the value just replaced.
        /// </summary>
        public int xiuwei {
            get {
                return _xiuwei;
            }
            set {
                if (_xiuwei != value) {
                    if (curXiuWei > 0) {
                        curXiuWei = _xiuwei;
                    } else {
                        curXiuWei = value;
                    }
                    _xiuwei = value;
                }
            }
        }
        /// <summary>
        /// Unlike lingli, curExp always takes the replaced value, even on the first change: going
        /// from 0 to 40 makes curExp 0.
        /// </summary>
        public int exp {
            get {
                return _exp;
            }
            set {
                if (_exp != value) {
                    curExp = _exp;
                    _exp = value;
                }
            }
        }
        public int expLim {
            get {
                return _expLim;
            }
            set {
                if (_expLim != value) {
                    Dictionary<string, int> data = new Dictionary<string, int>();
                    data.Add("preExpLim", _expLim);
                    _expLim = value;
                }
            }
        }
        public void change() {
          
        }
        public int glod {
            get {
                return _glod;
            }
            set {
                _glod = value;
            }
        }
        /// <summary>
        /// Reads the copper balance; the setter discards its value, so writes have to go through
        /// copper.
        /// </summary>
        public int silver {
            get {
                return _copper;
            }
            set {
            }
        }
        public int copper {
            get {
                return _copper;
            }
            set {
                _copper = value;
            }
        }
        public int lockCopper {
            get {
                return _lockCopper;
            }
            set {
                _lockCopper = value;
            }
        }
        public int jifen {
            get {
                return _jifen;
            }
            set {
                _jifen = value;
            }
        }
        /// <summary>
        /// Reading recomputes the total from both balances, so _allcopper only holds the last
        /// computed or assigned result.
        /// </summary>
        public int allcopper {
            get {
                _allcopper = copper + lockCopper;
                return _allcopper;
            }
            // Any amount above copper goes to lockCopper; otherwise lockCopper becomes 0 and
            // copper drops to the target. Either way copper plus lockCopper ends equal to value.
            // With copper 100, setting 150 gives lockCopper 50, and setting 80 gives lockCopper 0
            // and copper 80.
            set {
                _allcopper = value;
                int v = value - copper;
                if (v > 0) {
                    lockCopper = v;
                } else {
                    lockCopper = 0;
                    copper += v;
                }
            }
        }
        public int jingjiScore {
            get {
                return _jingjiScore;
            }
            set {
                if (_jingjiScore != value) {
                    _jingjiScore = value;
                }
            }
        }
        public int prestigeScore {
            get {
                return _prestigeScore;
            }
            set {
                if (_prestigeScore == value) {
                    return;
                }
                _prestigeScore = value;
            }
        }
        public int rongyu {
            get {
                return _rongyu;
            }
            set {
                if (_rongyu != value) {
                    _rongyu = value;
                }
            }
        }
        public int fengshentaiRrongyu {
            get {
                return _fentshentai_rongyu;
            }
            set {
                if (_fentshentai_rongyu != value) {
                    _fentshentai_rongyu = value;
                }
            }
        }
        public int gongxun {
            get {
                return _gongxun;
            }
            set {
                if (_gongxun != value) {
                    _gongxun = value;
                }
            }
        }
        public int zhuXianRongru {
            get {
                return _zhuXianRongru;
            }
            set {
                _zhuXianRongru = value;
            }
        }
    }
}
