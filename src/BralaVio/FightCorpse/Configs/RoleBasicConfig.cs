using System.Collections.Generic;

namespace BralaVio.FightCorpse.Configs
{
	/// <summary>
	/// 初始形象.
	/// </summary>
	public class RoleBasicConfig
	{
		private List<BralaVio.FightCorpse.VO.Role.RoleVO> _roles;
		/// <summary>
		/// The head.
		/// </summary>
		public List<BralaVio.FightCorpse.VO.Equip.EquipVO> head;
		/// <summary>
		/// The face.
		/// </summary>
		public List<BralaVio.FightCorpse.VO.Equip.EquipVO> face;
		/// <summary>
		/// The C.
		/// </summary>
		private List<BralaVio.FightCorpse.VO.Equip.EquipVO> _color;
		/// <summary>
		/// The C hair list.
		/// </summary>
		private List<BralaVio.FightCorpse.VO.Equip.EquipVO> _cHairList = new List<BralaVio.FightCorpse.VO.Equip.EquipVO>();
		/// <summary>
		/// Class construct.
		/// </summary>
		public RoleBasicConfig()
		{
		}

		private static readonly RoleBasicConfig _instance = new RoleBasicConfig();
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static RoleBasicConfig Instance {
			get {
				return _instance;
			}
		}

        /// <summary>
        /// Inits the data.
        /// </summary>
        public void InitData()
        {
            BralaVio.FightCorpse.VO.BasicRole.BasicRoleConveretVO _obj = null;
            using (System.IO.Stream stream = BrateLix.LocalData.LocalDataManager.Instance.LoadProtoBufFile("roleBorn.txt"))
            {
                _obj = ProtoBuf.Serializer.Deserialize<BralaVio.FightCorpse.VO.BasicRole.BasicRoleConveretVO>(stream);
                stream.Close();
                stream.Dispose();
            }

            // These fields are null until InitData runs. Until then AllRoles returns null, and
            // color and GetBasicRoleById throw.
            head = _obj.hairs;
			face = _obj.faces;
			_color = _obj.colors;
			_roles = _obj.roles;
        }

        #region 新逻辑

        /// <summary>
        /// Gets all roles.
        /// </summary>
        /// <value>All roles.</value>
        public List<BralaVio.FightCorpse.VO.Role.RoleVO> AllRoles
        {
			get {
				return _roles;
			}
		}
		/// <summary>
		/// Color the specified hairId.
		/// </summary>
		public List<BralaVio.FightCorpse.VO.Equip.EquipVO> color(int hairId)
		{
			// The returned list is one shared instance that is cleared and refilled on every call,
			// so a list kept from an earlier call changes when color is called again. An unmatched
			// hairId returns it empty.
			_cHairList.Clear ();
			foreach (BralaVio.FightCorpse.VO.Equip.EquipVO vo in _color){
				if(hairId == vo.hairId){
					_cHairList.Add (vo);
				}
			}
			return _cHairList;
		}

        /// <summary>
        /// 根据职业获取基础数据
        /// </summary>
        /// <returns>The basic role by identifier.</returns>
        /// <param name="jobid">Jobid.</param>
        public BralaVio.FightCorpse.VO.Role.RoleVO GetBasicRoleById(int jobid)
        {
            // Returns the first role whose job matches, or null when none does.
            foreach (BralaVio.FightCorpse.VO.Role.RoleVO item in _roles)
            {
                if (item.job == jobid)
                {
                    return item;
                }
            }

            return null;
        }

		#endregion
	}
}
