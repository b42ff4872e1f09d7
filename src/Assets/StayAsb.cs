/*
 * Keeps one persistent loader object that carries a fixed table of asset bundle files and the
 * objects to take from each, and hands that table to its base class when it wakes. The first
 * StayAsb to run Awake becomes the shared instance, registers the table and survives scene
 * changes, while later copies destroy themselves during play. Static members then reach that
 * shared instance: IsLoaded reads and writes its loaded flag, LoadStart sets its load state, and
 * AssetCallBack is the callback most table entries pass in to rebind material shaders on loaded
 * objects.
 */
using UnityEngine;
using System.Collections.Generic; //List
using System.Collections.ObjectModel; //ReadOnlyCollection

public class StayAsb : AsbLoadSupport {
	/// <summary>
	/// Each entry pairs a flag, a bundle path, an optional callback and the object names to take
	/// from that bundle. The first three use a true flag and no callback; every later entry takes
	/// its flag from SetSystemMgr.uncomp_asb and passes AssetCallBack, so changing that one setting
	/// changes the flag for all of them together. The array is handed to SetManualList as it
	/// stands, so adding a bundle means adding one entry here with its path and names.
	/// </summary>
	AsbLoadSupport.AsbList[] ManualList = {
		new AsbLoadSupport.AsbList(true,"Effect/ef00pt010_born.asb" ,null, new string[]{"ef00pt010_born"}),
		new AsbLoadSupport.AsbList(true,"Effect/ef01pt0000_hit.asb" ,null, new string[]{"ef01pt0000_hit"}),	
		new AsbLoadSupport.AsbList(true,"Effect/ef05pt0002_downatk.asb" ,null, new string[]{"ef05pt0002_downatk"}),	

		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj004_WoodBox.asb",AssetCallBack ,new string[]{"obj004_WoodBox"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj004_WoodBox_br.asb",AssetCallBack, new string[]{"obj004_WoodBox_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj015_Barrel.asb",AssetCallBack , new string[]{"obj015_Barrel"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj015_Barrel_br.asb",AssetCallBack, new string[]{"obj015_Barrel_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj009_ElectricBall.asb",AssetCallBack,new string[]{"obj009_ElectricBall"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef08pt0006_eleball.asb",AssetCallBack,new string[]{"ef08pt0006_eleball"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef08pt0007_eleballend.asb",AssetCallBack,new string[]{"ef08pt0007_eleballend"}),

		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef01pt0000_hit.asb" ,AssetCallBack, new string[]{"ef01pt0000_hit"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef01pt0001_bomb.asb" ,AssetCallBack, new string[]{"ef01pt0001_bomb"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef01pt0002_firehit.asb" ,AssetCallBack, new string[]{"ef01pt0002_firehit"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef08pt0000_wall.asb" ,AssetCallBack, new string[]{"ef08pt0000_wall"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/ef08pt0002_wallout.asb" ,AssetCallBack, new string[]{"ef08pt0002_wallout"}),	

		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj000_jump1.asb" ,AssetCallBack, new string[]{"obj000_jump1"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj002_gate1.asb" ,AssetCallBack, new string[]{"obj002_gate1"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj006_BombDrum.asb" ,AssetCallBack, new string[]{"obj006_BombDrum"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj012_Bomb.asb" ,AssetCallBack, new string[]{"obj012_Bomb"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj025_RockGate01.asb" ,AssetCallBack, new string[]{"obj025_RockGate01"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj025_RockGate02.asb" ,AssetCallBack, new string[]{"obj025_RockGate02"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj025_RockGate02_br.asb" ,AssetCallBack, new string[]{"obj025_RockGate02_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj100_fc_Autodoor.asb" ,AssetCallBack, new string[]{"obj100_fc_Autodoor"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj101_fc_Light.asb" ,AssetCallBack, new string[]{"obj101_fc_Light"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj106_fc_BigGate.asb" ,AssetCallBack, new string[]{"obj106_fc_BigGate"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj109_fc_WheelA.asb" ,AssetCallBack, new string[]{"obj109_fc_WheelA"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj110_fc_WheelB.asb" ,AssetCallBack, new string[]{"obj110_fc_WheelB"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj123_gr_BigRock.asb" ,AssetCallBack, new string[]{"obj123_gr_BigRock"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj123_gr_BigRock_br.asb" ,AssetCallBack, new string[]{"obj123_gr_BigRock_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj124_gr_RockFall.asb" ,AssetCallBack, new string[]{"obj124_gr_RockFall"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj124_gr_RockFall_br.asb" ,AssetCallBack, new string[]{"obj124_gr_RockFall_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj135_gr_FloatGround_sc1.asb" ,AssetCallBack, new string[]{"obj135_gr_FloatGround_sc1"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj135_gr_FloatGround_sc2.asb" ,AssetCallBack, new string[]{"obj135_gr_FloatGround_sc2"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj136_fc_GuardFence01.asb" ,AssetCallBack, new string[]{"obj136_fc_GuardFence01"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj137_fc_GuardFence02.asb" ,AssetCallBack, new string[]{"obj137_fc_GuardFence02"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj133_gr_HollyTemple_Gate.asb" ,AssetCallBack, new string[]{"obj133_gr_HollyTemple_Gate"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj121_gr_TreasureBox.asb" ,AssetCallBack, new string[]{"obj121_gr_TreasureBox"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj121_gr_TreasureBox_br.asb" ,AssetCallBack, new string[]{"obj121_gr_TreasureBox_br"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj138_fc_IronBox.asb" ,AssetCallBack, new string[]{"obj138_fc_IronBox"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj138_fc_IronBox_br.asb" ,AssetCallBack, new string[]{"obj138_fc_IronBox_br"}),		
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj011_ChangeSwitch.asb" ,AssetCallBack, new string[]{"obj011_ChangeSwitch"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj002_gate1.asb" ,AssetCallBack, new string[]{"obj002_gate1"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj001_warp1.asb" ,AssetCallBack, new string[]{"obj001_warp1"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/chr025_nemon.asb" ,AssetCallBack, new string[]{"chr025_nemon"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/chr031_elekimon.asb" ,AssetCallBack, new string[]{"chr031_elekimon"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj016_ElectricPlant01.asb" ,AssetCallBack, new string[]{"obj016_ElectricPlant01"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj017_ElectricPlant02.asb" ,AssetCallBack, new string[]{"obj017_ElectricPlant02"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj018_ElectricPlant03.asb" ,AssetCallBack, new string[]{"obj018_ElectricPlant03"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj019_ElectricPlant04.asb" ,AssetCallBack, new string[]{"obj019_ElectricPlant04"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj020_ElectricPlant05.asb" ,AssetCallBack, new string[]{"obj020_ElectricPlant05"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj021_ElectricPlant06.asb" ,AssetCallBack, new string[]{"obj021_ElectricPlant06"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj022_ElectricPlant07.asb" ,AssetCallBack, new string[]{"obj022_ElectricPlant07"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Object/obj023_ElectricPlant08.asb" ,AssetCallBack, new string[]{"obj023_ElectricPlant08"}),

		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_002.asb" ,AssetCallBack, new string[]{"enemy_mdl_002"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_003.asb" ,AssetCallBack, new string[]{"enemy_mdl_003"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_007.asb" ,AssetCallBack, new string[]{"enemy_mdl_007"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_008.asb" ,AssetCallBack, new string[]{"enemy_mdl_008"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_009.asb" ,AssetCallBack, new string[]{"enemy_mdl_009"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_013.asb" ,AssetCallBack, new string[]{"enemy_mdl_013"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_016.asb" ,AssetCallBack, new string[]{"enemy_mdl_016"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_027.asb" ,AssetCallBack, new string[]{"enemy_mdl_027"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_029.asb" ,AssetCallBack, new string[]{"enemy_mdl_029"}),
		new AsbLoadSupport.AsbList(SetSystemMgr.uncomp_asb,"SetSystem/Enemy/enemy_mdl_030.asb" ,AssetCallBack, new string[]{"enemy_mdl_030"}),

	};

	/// <summary>
	/// Runs the singleton check before any static member is used; IsLoaded and LoadStart both
	/// dereference instance, so they throw NullReferenceException if called before any StayAsb has
	/// woken.
	/// </summary>
	void Awake(){
		if( instance == null){
			instance = this;
			// Set through the property, which already points at this object, so the flag starts
			// false before the table is registered.
			IsLoaded = false;
			SetManualList( ManualList );
			// Keeps this object, and the table registered on it, alive across scene loads so its
			// loaded state isn't lost when scenes change.
			GameObject.DontDestroyOnLoad(this.gameObject);
		}
		else if ( Application.isPlaying ){
			// A second copy, such as one placed in a later scene, removes its whole GameObject so
			// only the first instance holds state; outside play mode the copy is left in place.
			GameObject.Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Set only by the first Awake and never cleared here, so it keeps pointing at the persistent
	/// object for the rest of the session.
	/// </summary>
	private static StayAsb instance = null;
	/// <summary>
	/// Static front for the inherited m_IsLoaded on the shared instance, so callers can read or set
	/// the loaded flag without holding a reference to the component.
	/// </summary>
	public static bool IsLoaded {
		get { return instance.m_IsLoaded; }
		set { instance.m_IsLoaded = value; }
	}
	
	public static void LoadStart() {
		// Writes 1 into the shared instance's inherited m_LoadState; like IsLoaded this needs
		// Awake to have run first, which is also when the table gets registered.
		instance.m_LoadState = 1;
	}
	
	/// <summary>
	/// Rebinds every material on a loaded object to the shader of the same name that Shader.Find
	/// returns in the running player, by walking all its renderers and assigning each material's
	/// shader afresh.
	/// </summary>
	public static void AssetCallBack( GameObject obj)
	{
		// Passing true includes renderers on inactive children, so parts that start hidden get
		// their shaders rebound too.
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		
		foreach (Renderer r in renderers) {
			// sharedMaterials edits the material assets themselves rather than per-renderer
			// copies, so the change reaches every object using the same material and no new
			// material instances are created.
			Material[] mats = r.sharedMaterials;
			foreach (Material m in mats) {
				// Looks the shader up by the name the loaded material already reports; if no
				// shader with that name can be found, Shader.Find returns null.
				m.shader = Shader.Find(m.shader.name);
			}
		}
	}
}
