using System.Collections.Generic;

namespace BralaVio.FightCorpse.Global
{
	/// <summary>
	/// 坐标系数配置.
	/// </summary>
	public class Coefficient
	{
		/// <summary>
		/// The _dict.
		/// </summary>
		private Dictionary<string, float> _dict;
		private static Coefficient _instance = new Coefficient();
		/// <summary>
		/// The map res identifier.
		/// </summary>
		private string mapResId = "h";
		/// <summary>
		/// Gets or sets the map res identifier.
		/// </summary>
		/// <value>The map res identifier.</value>
		public string MapResId
		{
			get {
				return mapResId;
			}
			// Assigning "104" stores "103", so the getter never returns "104".
			set {
				mapResId = value;
				if(mapResId == "104"){
					mapResId = "103";
				}
			}
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static Coefficient Instance {
			get {
				return _instance;
			}
		}
		/// <summary>
		/// Inits the data.
		/// </summary>
		public void InitData(){
			using (System.IO.Stream stream = BrateLix.LocalData.LocalDataManager.Instance.LoadProtoBufFile ("coefficient.txt")) {
                _dict = ProtoBuf.Serializer.Deserialize<Dictionary<string, float>>(stream);
                stream.Close();
                stream.Dispose();
            }
		}
		/// <summary>
		/// Gets the coefficient by key.
		/// </summary>
		public float GetCfct(string key){
			// A missing key yields 0 rather than an exception. The dictionary is null until
			// InitData runs.
			if(_dict.ContainsKey(key)){
				return _dict [key];
			}else{
				return 0;
			}
		}
	}
}
