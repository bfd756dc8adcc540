/*
 * Describes one scene: its id, owning city id, type and resource id.
 */
namespace BrateLix.Scene.VO {

    public class SceneInfoVo {

        public int id;
        public int cityId;
        public int type;
        public string resId;
    }

}
