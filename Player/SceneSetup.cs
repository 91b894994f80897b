// The scene the Unity player loads (the scene file is not in the repository): one object for each manager,
// popup and singleton, the 30 restaurants and the other per-item objects, the array sizes and inspector
// numbers the game needs, and the game's own references wired as the scene holds them. Engine references are
// the engine's blank placeholders. Registered with the engine, so a scene reload builds it again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneSetup
{
	const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>
	/// Classes from this assembly are the game's; every other type belongs to the engine or a
	/// library.
	/// </summary>
	static readonly Assembly Game = typeof(Conductor).Assembly;

	// Classes without an Instance of which the scene still holds one object, shared by every field that refers to one
	// (the city slider, the message globe, ...). Every other class gets one object for each field or array element.
	static readonly HashSet<Type> SceneWide = new HashSet<Type>
	{
		typeof(Conductor), typeof(UICenterOnChild), typeof(UICenterOnChildVert), typeof(UICameraScroll), typeof(CrowdGlobeText),
		typeof(ScreenButtonController), typeof(VisualCombo), typeof(BarbacoatlAnimController), typeof(ChozaAnimController), typeof(OverlayAnimController),
		typeof(TortillaVisualController), typeof(UIMoreButtons),
	};

	// Made by BuildRestaurants only, one of each a restaurant.
	static readonly HashSet<Type> Restaurants = new HashSet<Type> { typeof(Restaurant), typeof(VisualRestaurantController), typeof(SkyController), typeof(BlockData) };

	/// <summary>
	/// Order matters. The single objects must exist before BuildRestaurants and BuildItems look
	/// them up with Single, and BuildItems reads the restaurants' block data. Wire runs after the
	/// explicit setup, so it fills only what that setup left null. Dress runs last, on the wired
	/// result.
	/// </summary>
	public static void Build()
	{
		// The taco screen's visitor bubbles come first in the scene: the visitors' manager starts with them ready.
		GlobeTextTaco[] l_Globes = { Add<GlobeTextTaco>("Globe0"), Add<GlobeTextTaco>("Globe1") };
		// One object for each manager, popup, singleton and tutorial part.
		foreach (Type l_Type in Game.GetTypes().Where(IsSingle).OrderBy(t => t.Name))
			Add(l_Type, new GameObject(l_Type.Name));

		// Set by name, as m_Globes need not be public.
		Set(Single<TacoPeopleManager>(), "m_Globes", l_Globes);
		BuildRestaurants();
		BuildItems();
		Configure();
		Wire();
		Dress();
	}

	static bool IsSingle(Type _type)
	{
		// Abstract and generic classes cannot be added as components.
		if (!IsGameComponent(_type) || _type.IsAbstract || _type.IsGenericType)
			return false;
		// A class counts as single when it has a public static Instance property, is listed in
		// SceneWide, is a popup by base class or by name, or is a tutorial part.
		return _type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static) != null || SceneWide.Contains(_type)
			|| typeof(BasePopup).IsAssignableFrom(_type) || typeof(TUTOBase).IsAssignableFrom(_type) || _type.Name.EndsWith("Popup");
	}

	public static T Single<T>() where T : Component
	{
		return EngineHost.Find<T>();
	}

	static Component Add(Type _type, GameObject _object)
	{
		return _object.AddComponent(_type);
	}

	static T Add<T>(string _name, Transform _parent = null) where T : Component
	{
		GameObject l_Object = new GameObject(_name);
		if (_parent != null)
			l_Object.transform.SetParent(_parent);
		return l_Object.AddComponent<T>();
	}

	// Sets a serialized field by name (many are private [SerializeField]).
	static void Set(object _owner, string _field, object _value)
	{
		// FindField walks the base classes, because GetField does not return a base class's
		// private fields.
		FieldInfo l_Field = FindField(_owner.GetType(), _field);
		if (l_Field == null)
			throw new MissingFieldException(_owner.GetType().Name, _field);
		l_Field.SetValue(_owner, _value);
	}

	// Gives a serialized array its size, as the scene's inspector does; plain [Serializable] elements are created.
	static void Size(object _owner, string _field, int _size)
	{
		FieldInfo l_Field = FindField(_owner.GetType(), _field);
		Type l_Element = l_Field.FieldType.GetElementType();
		Array l_Array = Array.CreateInstance(l_Element, _size);
		// Elements of the game's plain [Serializable] classes are created so the code below can
		// write into them at once (m_SpawnPoints, m_Quests). Unity objects and enums stay as the
		// array creates them: null, or the zero value.
		if (IsPlainData(l_Element))
			for (int i = 0; i < _size; i++)
				l_Array.SetValue(Activator.CreateInstance(l_Element), i);
		l_Field.SetValue(_owner, l_Array);
	}

	static FieldInfo FindField(Type _type, string _name)
	{
		for (Type t = _type; t != null; t = t.BaseType)
		{
			FieldInfo l_Field = t.GetField(_name, Fields | BindingFlags.DeclaredOnly);
			if (l_Field != null)
				return l_Field;
		}
		return null;
	}

	static IEnumerable<FieldInfo> SerializedFields(Type _type)
	{
		// Follows Unity's rules for serialized fields (public or [SerializeField], not readonly,
		// not [NonSerialized]). It also skips [HideInInspector] and stops at MonoBehaviour, so the
		// engine's own fields are never touched.
		for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector)))
					yield return f;
	}

	static bool IsPlainData(Type _type)
	{
		return _type.Assembly == Game && _type.IsDefined(typeof(SerializableAttribute)) && !typeof(UnityEngine.Object).IsAssignableFrom(_type) && !_type.IsEnum;
	}

	// Wires the game's own references as the scene holds them: a field of a class the scene holds once points at
	// that object; a field or array element of a per-item class gets an object of its own.
	static void Wire()
	{
		// Starts with every game object present. Objects that Resolve makes are queued, so their
		// own fields are wired in turn.
		Queue<Component> l_Pending = new Queue<Component>(EngineHost.FindAll<MonoBehaviour>().Where(c => c.GetType().Assembly == Game));
		while (l_Pending.Count > 0)
		{
			Component l_Owner = l_Pending.Dequeue();
			foreach (FieldInfo l_Field in SerializedFields(l_Owner.GetType()))
			{
				Type l_Type = l_Field.FieldType;
				object l_Value = l_Field.GetValue(l_Owner);
				// Only null fields and null elements are filled, so everything Build set earlier
				// is kept. A null array stays null.
				if (l_Value == null && IsGameComponent(l_Type))
					l_Field.SetValue(l_Owner, Resolve(l_Type, l_Owner, l_Field.Name, l_Pending));
				else if (l_Value is Array && IsGameComponent(l_Type.GetElementType()))
				{
					Array l_Array = (Array)l_Value;
					for (int i = 0; i < l_Array.Length; i++)
						if (l_Array.GetValue(i) == null)
							l_Array.SetValue(Resolve(l_Type.GetElementType(), l_Owner, l_Field.Name + i, l_Pending), i);
				}
			}
		}
	}

	static bool IsGameComponent(Type _type)
	{
		return _type.Assembly == Game && typeof(MonoBehaviour).IsAssignableFrom(_type);
	}

	static Component Resolve(Type _type, Component _owner, string _name, Queue<Component> _pending)
	{
		// A field of an abstract or single class points at the one single object of that type.
		// With none or several, it stays null.
		if (_type.IsAbstract || IsSingle(_type))
		{
			List<MonoBehaviour> l_Found = EngineHost.FindAll<MonoBehaviour>().Where(c => _type.IsInstanceOfType(c) && IsSingle(c.GetType())).ToList();
			return l_Found.Count == 1 ? l_Found[0] : null;
		}
		// A field of the owner's own class stays null, so an object never nests copies of itself.
		// Restaurant parts come from BuildRestaurants only, so no 31st restaurant is made.
		if (_type == _owner.GetType() || Restaurants.Contains(_type))
			return null;
		Component l_New = Add(_type, new GameObject(_name));
		// Parented under its owner, so ShowScreen's Under counts it as part of the owner.
		l_New.transform.SetParent(_owner.transform);
		_pending.Enqueue(l_New);
		return l_New;
	}

	// The 30 restaurants: m_ID = index, each with its controller, sky and info block, prices and production.
	static void BuildRestaurants()
	{
		Restaurant[] l_Restaurants = new Restaurant[30];
		for (int i = 0; i < 30; i++)
		{
			GameObject l_Object = new GameObject("Restaurant" + i);
			Restaurant l_Restaurant = l_Object.AddComponent<Restaurant>();
			VisualRestaurantController l_Controller = l_Object.AddComponent<VisualRestaurantController>();
			BlockData l_Block = Add<BlockData>("Block" + i, l_Object.transform);
			l_Restaurant.m_ID = i;
			l_Restaurant.m_Controller = l_Controller;
			// Restaurant 0 costs 25 and makes 1; restaurant 2 costs 900 and makes 20.25. Open time
			// is 240 for the first and 300 for the second. At i = 29 the price is near 9.2e23,
			// well inside a double.
			l_Restaurant.m_BasePrice = 25 * Math.Pow(6, i);
			l_Restaurant.m_BaseTPS = Math.Pow(4.5, i);
			l_Restaurant.m_BaseOpenTime = 240 + 60 * i;
			l_Restaurant.m_SlotPrices = new int[] { 5, 15, 30 };
			// Three bonus slots, one for each of the three slot prices.
			Size(l_Restaurant, "m_BonusSlots", 3);
			l_Controller.m_Restaurant = l_Restaurant;
			l_Controller.m_SkyController = Add<SkyController>("Sky" + i, l_Object.transform);
			l_Controller.m_BlockData = l_Block;
			l_Block.m_RestaurantID = i;
			l_Restaurants[i] = l_Restaurant;
		}
		CityBuilder l_City = Single<CityBuilder>();
		l_City.m_RestaurantRefs = l_Restaurants;
		l_City.m_HeightHelpers = new Transform[30];
		l_City.m_RestaurantCanvasRectTs = new RectTransform[30];
	}

	// Per-item objects that the code finds by name or hands out by index.
	static void BuildItems()
	{
		// Crowds: each canvas has a child "CrowdPanel" with a crowd of living people.
		CrowdManager l_Crowds = Single<CrowdManager>();
		l_Crowds.m_CrowdCanvasObjects = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject l_Canvas = new GameObject("CrowdCanvas" + i);
			CrowdInstantiator l_Panel = Add<CrowdInstantiator>("CrowdPanel", l_Canvas.transform);
			// Four people per panel. Each person's object is also an entry of the panel's crowd
			// array, and the panel is that person's m_Controller.
			l_Panel.crowd = new GameObject[4];
			for (int p = 0; p < l_Panel.crowd.Length; p++)
			{
				CrowdPeople l_Person = Add<CrowdPeople>("Person" + p, l_Panel.transform);
				l_Person.gameObject.AddComponent<UnityEngine.UI.Image>();
				l_Person.m_Controller = l_Panel;
				l_Panel.crowd[p] = l_Person.gameObject;
			}
			l_Crowds.m_CrowdCanvasObjects[i] = l_Canvas;
		}
		l_Crowds.m_CityRects = new RectTransform[3];
		Single<BarrelManager>().m_Barrels = new BarrelObject[3];
		// Must follow BuildRestaurants: the tutorial holds the very BlockData objects of
		// restaurants 0 and 1.
		Single<TutorialManager>().m_BlockDataRes0 = Single<CityBuilder>().m_RestaurantRefs[0].m_Controller.m_BlockData;
		Single<TutorialManager>().m_BlockDataRes1 = Single<CityBuilder>().m_RestaurantRefs[1].m_Controller.m_BlockData;
		l_Crowds.m_MessageInterval = new Vector2(8, 15);

		// Crowd animations and the sprites they name: each animation plays the frames "F0", "F1" of the person shown
		// ("P01_M01_" .. "P10_M03_", specials "SP01_" .. "SP15_", relic mascots "RLC0_" .. "RLC14_").
		List<string> l_AnimIDs = new List<string> { "Walk", "Idle", "Blink", "Eating", "Speaking", "Special", "Protesting", "RelicSpecial", "TacoEating", "BarbaEclipse", "PopupNormal", "PopupBotarga" };
		List<string> l_People = new List<string>();
		for (int i = 1; i <= 15; i++)
		{
			l_AnimIDs.Add("SP" + i.ToString("00") + "_Special");
			l_People.Add("SP" + i.ToString("00") + "_");
			l_People.Add("RLC" + (i - 1) + "_");
			// Only i ≤ 10 adds the plain people, three models each, giving 30. With 15 specials
			// and 15 relic mascots that makes 60 people and 120 sprites ("P01_M01_F0", ...). The
			// anim IDs come to 31: 12 named, 15 specials and 4 tutorial ones.
			for (int m = 1; m <= 3 && i <= 10; m++)
				l_People.Add("P" + i.ToString("00") + "_M0" + m + "_");
		}
		for (int m = 0; m <= 3; m++)
			l_AnimIDs.Add("BarbaTuto" + m);
		// All animations share this one frame array, so a change to one animation's frames shows
		// in all of them.
		CrowdPeopleAnimation.KeyframeAnim[] l_Frames = { new CrowdPeopleAnimation.KeyframeAnim { m_FrameNumberID = "F0", m_Duration = 0.2f }, new CrowdPeopleAnimation.KeyframeAnim { m_FrameNumberID = "F1", m_Duration = 0.2f } };
		Single<CrowdPeopleAnimation>().m_AnimationArray = l_AnimIDs.Select(a => new CrowdPeopleAnimation.AnimationID { m_AnimID = a, m_Frames = l_Frames }).ToArray();
		Single<CrowdGetSprite>().m_SpriteArray = l_People.SelectMany(p => l_Frames.Select(f => new Sprite { name = p + f.m_FrameNumberID })).ToArray();

		// The visitors of the taco screen, their bubbles, and the floating "+N" texts (each a TextMeshPro object).
		TacoPeopleManager l_Visitors = Single<TacoPeopleManager>();
		Size(l_Visitors, "m_Persons", 2);
		Size(l_Visitors, "m_TacoPeople", 2);
		Size(l_Visitors, "m_Particles", 2);
		l_Visitors.m_MaxSpeed = 600;
		TPSTextManager l_Texts = Single<TPSTextManager>();
		// Ten floating texts, each a child of the manager.
		l_Texts.m_TextArray = Enumerable.Range(0, 10).Select(i => Add<TMPro.TextMeshPro>("TPSText" + i, l_Texts.transform).gameObject).ToArray();
		l_Texts.m_PiggyObject = Add<TMPro.TextMeshPro>("Piggy", l_Texts.transform).gameObject;
		Add<SpriteRenderer>("PiggySprite", l_Texts.m_PiggyObject.transform);
		l_Texts.m_ColorsForText = new[] { Color.white, Color.white, Color.white };
		l_Texts.m_Duration = 1;
		l_Texts.m_PiggyDuration = 1;

		// Renderers the taco screen's own objects read from themselves.
		Single<BackgroundController>().gameObject.AddComponent<MeshRenderer>();
		Single<BackgroundController>().m_IdleTextures = new Texture[2];
		Single<BackgroundController>().m_ActivityTextures = new Texture[2];
		Single<BackgroundController>().m_TimeToTransition = 1;
		Single<BackgroundController>().m_CyclicTexturesTime = 1;
		TortillaVisualController l_Tortilla = Single<TortillaVisualController>();
		l_Tortilla.gameObject.AddComponent<MeshRenderer>();
		// 31 textures, indices 0 to 30; m_ToTexIndex points at the last one.
		l_Tortilla.m_Textures = new Texture[31];
		l_Tortilla.m_ToTexIndex = 30;
		Single<TacoManager>().m_SmallPiecesTextures = new Texture[31];

		// Barbacoatl's dialogs ("BP_1" .. "BP_23"), the loyalty dialog (BP_15) with ten windows.
		TutorialManager l_Tutorial = Single<TutorialManager>();
		// i counts from 1, so the entry at index m_LoyaltyID gets ten windows. m_LoyaltyID is read
		// as the manager holds it now, before Configure and Wire run.
		l_Tutorial.m_PopupsData = Enumerable.Range(1, 23).Select(i => new TutorialManager.BarbaPopup
		{
			name = "BP_" + i,
			m_AnimsPerWindow = Enumerable.Repeat(TacoBase.BAnimID.PARTY2, i == l_Tutorial.m_LoyaltyID + 1 ? 10 : 3).ToArray()
		}).ToArray();
		BarbacoatlAnimController l_Barba = Single<BarbacoatlAnimController>();
		// One animation per BAnimID value, two frames each, going on to itself after playing once.
		l_Barba.m_Animations = Enum.GetValues(typeof(TacoBase.BAnimID)).Cast<TacoBase.BAnimID>().Select(a => new BarbacoatlAnimController.BAnimation
		{
			m_ID = a, m_AfterOnceID = a, m_Frames = new[] { new BarbacoatlAnimController.BFrame { m_ID = 0, m_Delay = 0.2f }, new BarbacoatlAnimController.BFrame { m_ID = 1, m_Delay = 0.2f } }
		}).ToArray();

		// Perks of the perk space, each with its type (its text and label) and amount.
		Dictionary<Type, float[]> l_Perks = new Dictionary<Type, float[]>
		{
			{ typeof(PerkFiestaPlus), new[] { 0f, 0.5f } }, { typeof(PerkHappyChefs), new[] { 16f, 2f } }, { typeof(PerkBiggerPantry), new[] { 4f, 1f } },
			{ typeof(PerkChiliCoinDrop), new[] { 15f, 1f } }, { typeof(PerkCosmicGenerator), new[] { 5f, 0.5f } }, { typeof(PerkFasterCombos), new[] { 18f, 1f } },
			{ typeof(PerkChiliQuest), new[] { 7f, 2f } }, { typeof(PerkChefManager), new[] { 8f, 1f } }, { typeof(PerkFreeRecipe), new[] { 6f, 1f } },
			{ typeof(PerkEmpireBonus), new[] { 10f, 0.1f } }, { typeof(PerkFreeRestaurant), new[] { 9f, 1f } }, { typeof(PerkAfterHoursBonus), new[] { 12f, 600f } },
			{ typeof(PerkCheaperRestaurants), new[] { 13f, 0.1f } }, { typeof(PerkGourmetPlus), new[] { 1f, 2f } }, { typeof(PerkLuckytopia), new[] { 17f, 0.1f } },
			{ typeof(PerkAchieverBonus), new[] { 20f, 0.01f } }, { typeof(PerkCheaperRecipes), new[] { 21f, 0.1f } },
		};
		PerkManager l_PerkManager = Single<PerkManager>();
		// Each perk is a new object, with p.Value[0] as its type and p.Value[1] as its amount.
		// Costs rise by one every three perks in the dictionary's enumeration order: integer i / 3
		// gives 1, 1, 1, 2, and so on up to 6 for the 17th.
		l_PerkManager.m_Perks = l_Perks.Select((p, i) =>
		{
			PerkBase l_Perk = (PerkBase)Add(p.Key, new GameObject(p.Key.Name));
			l_Perk.m_TypeOfPerk = (int)p.Value[0];
			l_Perk.m_Amount = p.Value[1];
			l_Perk.m_PerkCost = 1 + i / 3;
			return l_Perk;
		}).ToArray();
		// The inventory's perk page: one entry per perk of the perk space, its icon by its type.
		Single<InventoryData>().m_Perks = l_PerkManager.m_Perks.Select(p => new InventoryData.PerkData(p.m_TypeOfPerk)).ToArray();
	}

	// The arrays the code indexes, at their sizes, and the inspector numbers the game needs.
	static void Configure()
	{
		UIDisplayController l_Display = Single<UIDisplayController>();
		l_Display.m_CityInfoCanvases = new Canvas[31];
		l_Display.m_CityInfoGraphRays = new UnityEngine.UI.GraphicRaycaster[31];
		l_Display.m_TacoCameras = new Camera[2];
		l_Display.m_CityCanvases = new Canvas[2];
		l_Display.m_CityGraphRays = new UnityEngine.UI.GraphicRaycaster[2];
		Size(l_Display, "m_InfoBlocks", 31);
		Size(l_Display, "m_CityBlocks", 30);
		Size(l_Display, "m_MiddleSigns", 30);
		Single<UIStatsManager>().transform.SetParent(Single<UIStatsOverlayManager>().transform);	// the stats rows sit in their overlay

		UIMapManager l_Map = Single<UIMapManager>();
		l_Map.m_ButtonsData = new MapButtonData[31];
		l_Map.m_StepWidth = 100;
		// The map's icons in the restaurants' order, the temple last.
		for (int i = 0; i < l_Map.m_ButtonsData.Length; i++)
			l_Map.m_ButtonsData[i] = Add<MapButtonData>("m_ButtonsData" + i, l_Map.transform);
		// The restaurants that bring a piece of the temple's map (TUTOMapPieces: the 10th, 20th and 30th) show it as a gift.
		for (int i = 0; i < 3; i++)
			l_Map.m_ButtonsData[9 + 10 * i].m_Gift = TacoBase.GiftType.map1 + i;
		// Sliders: dragging the city tells the map which restaurant is centred; lifting the barrel checks its height.
		Single<UICenterOnChild>().m_Bar.onValueChanged.AddListener(v => l_Map.UpdateMapIconsByDrag());
		PrestigeBarrelPopup l_Barrel = Single<PrestigeBarrelPopup>();
		l_Barrel.m_BarrelSlider.onValueChanged.AddListener(v => l_Barrel.CheckValue());

		TacoDropManager l_Drops = Single<TacoDropManager>();
		l_Drops.m_TacoDropCanvases = new Canvas[30];
		l_Drops.m_TacoDropGraphRays = new UnityEngine.UI.GraphicRaycaster[30];
		l_Drops.m_TacoDropCanvasesRect = new RectTransform[30];
		l_Drops.m_SpawnHolders = new Transform[30];
		Size(l_Drops, "m_SpawnPoints", 30);
		// The elements exist because Size created them as plain data; each restaurant gets three
		// spawn points.
		foreach (TacoDropManager.SpawnPointCanvas l_Point in l_Drops.m_SpawnPoints)
			l_Point.m_SpawnPoint = new RectTransform[3];
		l_Drops.m_TacosToDrop = new TacoDrop[10];
		l_Drops.m_TacosForEvent = new[] { 10, 20 };
		l_Drops.m_SpawnTimeInterval = new Vector2(20, 40);
		l_Drops.m_EventSpawnTime = 0.5f;
		l_Drops.m_TacoDropTimeIdle = 4;
		l_Drops.m_TacoDropTimeBlinking = 2;
		l_Drops.m_TacoBlinkingInterval = 0.2f;
		l_Drops.m_TacoDropTimeDisappear = 0.5f;
		l_Drops.m_ParabolaHorizontalDisplacement = 100;
		l_Drops.m_ParabolaDuration = 1;
		l_Drops.m_ScalingDuration = 0.3f;
		l_Drops.m_TargetScale = 1;
		l_Drops.m_BottomHeights = new Vector2(-300, -200);

		UIPrestigeManager l_Prestige = Single<UIPrestigeManager>();
		l_Prestige.m_UnprestigedHolders = new UnityEngine.UI.Image[30];
		l_Prestige.m_PrestigedHolders = new UnityEngine.UI.Image[30];
		l_Prestige.m_PrestigeLevels = new TMPro.TextMeshProUGUI[30];
		l_Prestige.m_PrestigeLevelDescriptions = new TMPro.TextMeshProUGUI[10];

		UIStoreManager l_Store = Single<UIStoreManager>();
		l_Store.m_BonusTextPurchaseBtn = new TMPro.TextMeshProUGUI[4];
		l_Store.m_BonusTextDescriptions = new TMPro.TextMeshProUGUI[4];
		l_Store.m_BonusTextCosts = new TMPro.TextMeshProUGUI[4];
		l_Store.m_GraphRays = new UnityEngine.UI.GraphicRaycaster[2];
		l_Store.m_BoostItemsCosts = new[] { 20, 15, 25, 20 };
		l_Store.m_ButtonCooldownTicks = new[] { 3600, 1800, 3600, 3600 };
		l_Store.m_MuchoTacoBoostMult = 3600;
		l_Store.m_CarnavalHappiness = 5;
		l_Store.m_BasicPackMult = 3600;	// swipes' worth of tacos, or a sixth of it in seconds of the city's production

		AudioManager l_Audio = Single<AudioManager>();
		l_Audio.m_MusicSources = Enumerable.Range(0, 12).Select(i => Add<AudioSource>("Music" + i, l_Audio.transform)).ToArray();
		foreach (AudioSource l_Source in l_Audio.m_MusicSources)
			l_Source.clip = new AudioClip();
		// The themes loop (AudioManager counts their loops); the intros play once.
		for (int i = 0; i < l_Audio.m_MusicSources.Length; i++)
			l_Audio.m_MusicSources[i].loop = !((AudioManager.MusicID)i).ToString().Contains("Intro");
		l_Audio.m_SFXSources = new AudioSource[6];
		l_Audio.m_MusicMaxVolume = 1;
		l_Audio.m_SFXMaxVolume = 1;
		// One clip for the level-up group, then one a named SFXID in the Specific group (AudioManager counts ids across groups).
		Size(l_Audio, "m_SFXClips", Enum.GetValues(typeof(SFXGroups)).Length);
		for (int i = 0; i < l_Audio.m_SFXClips.Length; i++)
			l_Audio.m_SFXClips[i].m_SFX = new AudioClip[i == (int)SFXGroups.Specific ? Enum.GetValues(typeof(TacoBase.SFXID)).Length - 1 : 1];

		PopUpManager l_Popups = Single<PopUpManager>();
		l_Popups.m_Animators = new Animator[3];
		l_Popups.m_PopupBGs = new UnityEngine.UI.Image[3];
		l_Popups.m_PopupCameras = new Camera[3];
		l_Popups.m_PopupBGCanvas = new Canvas[3];
		l_Popups.m_PopupGraphRays = new UnityEngine.UI.GraphicRaycaster[3];

		PinataManager l_Pinatas = Single<PinataManager>();
		l_Pinatas.m_TimeToCreateAPinata = 300;
		l_Pinatas.m_PinataMultForActivity = 2;
		l_Pinatas.m_ChefUpgradeAmount = 1;
		// Each probability array lines up with the values it picks from and sums to 100, e.g. 70 +
		// 30 for the two taco multipliers.
		l_Pinatas.m_NormalPrizeProbs = new[] { 25, 25, 10, 15, 15, 10 };
		l_Pinatas.m_SpecialPrizeProbs = new[] { 20, 25, 15, 15, 15, 10 };
		l_Pinatas.m_TacosMultipliers = new[] { 60, 120 };
		l_Pinatas.m_TacosProbs = new[] { 70, 30 };
		l_Pinatas.m_SpTacosMultiplier = new[] { 300, 600 };
		l_Pinatas.m_SpTacosProbs = new[] { 70, 30 };
		l_Pinatas.m_ChiliCoinValues = new[] { 1, 3 };
		l_Pinatas.m_ChiliCoinProbs = new[] { 80, 20 };
		l_Pinatas.m_SpChiliCoinValues = new[] { 5, 10 };
		l_Pinatas.m_SpChiliCoinProbs = new[] { 80, 20 };
		l_Pinatas.m_MuchoTipMultipliers = new[] { 2, 3 };
		l_Pinatas.m_MuchoTipProbs = new[] { 70, 30 };
		l_Pinatas.m_SpMuchoTipMultipliers = new[] { 3, 5 };
		l_Pinatas.m_SpMuchoTipProbs = new[] { 70, 30 };
		// The assignments inside the array create both pinatas and store them in the manager
		// before each one is configured the same way.
		foreach (PinataPhysics l_Physics in new[] { l_Pinatas.m_NormalPinataPhysics = Add<PinataPhysics>("NormalPinata"), l_Pinatas.m_SpecialPinataPhysics = Add<PinataPhysics>("SpecialPinata") })
		{
			Size(l_Physics, "m_PinatasData", 3);
			for (int d = 0; d < 3; d++)
			{
				PinataPhysics.PinataData l_Data = l_Physics.m_PinatasData[d];
				l_Data.m_LifePoints = 3;
				// Each pinata takes five consecutive ids: d = 1 gets full 5, 6 and 7, left 8 and
				// right 9.
				l_Data.m_FullIDxs = new[] { d * 5, d * 5 + 1, d * 5 + 2 };
				l_Data.m_LeftIDx = d * 5 + 3;
				l_Data.m_RightIDx = d * 5 + 4;
			}
			// Set by name, as these fields are private.
			Set(l_Physics, "m_MaxAngle", 30f);
			Set(l_Physics, "m_GravityAccel", 900f);
			Set(l_Physics, "m_decrementRate", 0.9f);
			Set(l_Physics, "m_clickPush", 200f);
		}

		ComboManager l_Combo = Single<ComboManager>();
		l_Combo.m_FullRequirements = new[] { 5, 10, 15, 20 };
		// Each downgrade value past the first is the previous level's requirement less 2 (10 → 8).
		// The special arrays keep the same rule (8 → 6).
		l_Combo.m_DowngradeStackValues = new[] { 0, 3, 8, 13 };
		l_Combo.m_DecrementPerLevel = new[] { 1, 1, 1, 1 };
		l_Combo.m_FullRequirementsSpecial = new[] { 4, 8, 12, 16 };
		l_Combo.m_DowngradeStackValuesSpecial = new[] { 0, 2, 6, 10 };
		l_Combo.m_DecrementPerLevelSpecial = new[] { 1, 1, 1, 1 };

		EventManager l_Events = Single<EventManager>();
		l_Events.m_EventTimes = new[] { 600, 900, 1200, 1800 };
		l_Events.m_GoodLuckChances = new[] { 50, 60, 70, 80, 90, 100 };
		// Both sum to 100: seven positive outcomes, and five negative ones at 20 each.
		l_Events.m_PositiveProbs = new[] { 20, 20, 15, 10, 15, 10, 10 };
		l_Events.m_NegativeProbs = new[] { 20, 20, 20, 20, 20 };
		l_Events.m_MuchoTacoMultipliers = new[] { 60f, 120f, 300f };
		l_Events.m_MuchoTacoMultiProbs = new[] { 60, 30, 10 };
		l_Events.m_ChiliCoinsAmounts = new[] { 2, 5, 10 };
		l_Events.m_ChiliCoinsProbs = new[] { 60, 30, 10 };
		l_Events.m_Taxes = new[] { 0.1f, 0.2f, 0.3f };
		l_Events.m_TaxesProbs = new[] { 60, 30, 10 };
		l_Events.m_Bandido2Percentage = new[] { 0.05f, 0.1f, 0.15f };
		l_Events.m_Bandido2Probs = new[] { 60, 30, 10 };
		l_Events.m_EclipseDuration = new[] { 60, 120, 300 };
		l_Events.m_EclipseProbs = new[] { 60, 30, 10 };
		l_Events.m_SpritesIndexes = new[] { 0, 1, 2 };
		l_Events.m_gourmetExtraHappiness = 2;
		l_Events.m_ExtraMuchaSuerteProb = 0.25f;
		l_Events.m_TacoTapperTime = 30;
		l_Events.m_PinatasAmount = 3;

		QuestManager l_Quests = Single<QuestManager>();
		Size(l_Quests, "m_Quests", 11);
		// Every quest gets the same 60/30/10 difficulty weights and the values 3, 5 and 8.
		foreach (QuestManager.Quest l_Quest in l_Quests.m_Quests)
		{
			l_Quest.m_Difficulty = new[] { 60, 30, 10 };
			l_Quest.m_Values = new[] { 3f, 5f, 8f };
		}
		l_Quests.m_ForcedQuestsAmounts = new[] { 1, 1, 1, 1, 1, 1 };
		l_Quests.m_ChilicoinsPerQuest = 5;

		CarneManager l_Carnes = Single<CarneManager>();
		Size(l_Carnes, "m_Carnes", 31);
		for (int i = 0; i < 31; i++)
		{
			// Carne 2 makes 9 and costs 640. There are 31 carnes to match the 31 buttons below,
			// each told its id through its private m_CarneID.
			l_Carnes.m_Carnes[i].m_BaseProduction = Math.Pow(3, i);
			l_Carnes.m_Carnes[i].m_BaseCost = 10 * Math.Pow(8, i);
		}
		UICarneManager l_CarneUI = Single<UICarneManager>();
		l_CarneUI.m_ButtonsData = Enumerable.Range(0, 31).Select(i =>
		{
			CarneButtonData l_Button = Add<CarneButtonData>("m_ButtonsData" + i, l_CarneUI.transform);
			Set(l_Button, "m_CarneID", i);
			return l_Button;
		}).ToArray();

		AvisosController l_Avisos = Single<AvisosController>();
		l_Avisos.m_RecTAnimators = new RecTAnim[5];
		l_Avisos.m_AvisosButtons = new UnityEngine.UI.Button[5];
		l_Avisos.m_SubscribedAvisos = new AvisosController.AvisoData[5];

		ResetAnimManager l_Reset = Single<ResetAnimManager>();
		// GiveResetEvents fills these arrays, so they must exist first: three scenes of eight
		// animators, and three lightning managers.
		Size(l_Reset, "m_Scenes", 3);
		foreach (ResetAnimManager.AnimatorArray l_Scene in l_Reset.m_Scenes)
			l_Scene.m_Animator = new Animator[8];
		l_Reset.m_LightningBolts = new SpriteRenderer[3];
		l_Reset.m_LightningAnimators = new Animator[3];
		l_Reset.m_LightningManagers = new LightningToAnimManager[3];
		l_Reset.m_JadeStones = new Sprite[2];
		l_Reset.m_EnergyTrails = new ParticleSystem[3];
		l_Reset.m_Rotators = new ParticleRotator[3];
		l_Reset.m_Raycasters = new UnityEngine.UI.GraphicRaycaster[3];
		GiveResetEvents(l_Reset);

		TacoStatueManager l_Statue = Single<TacoStatueManager>();
		l_Statue.m_MapLines = new UnityEngine.UI.Image[4];
		l_Statue.m_LinePositions = new RectTransform[4];
		l_Statue.m_ExpeditionPathImg = new UnityEngine.UI.Image[2];
		l_Statue.m_ExpeditionPathBGImg = new UnityEngine.UI.Image[2];
		l_Statue.m_ExpeditionPathAnim = new ImageAnim[2];
		l_Statue.m_ExpeditionPathBGAnim = new ImageAnim[2];
		l_Statue.m_DestinationHeight = 500;

		Single<UIOverlayManager>().m_CamerasOverlays = new Camera[11];
		AchievementAlertManager l_Banner = Single<AchievementAlertManager>();
		l_Banner.m_AchievementDisplayDuration = 3;
		l_Banner.m_TimeBetweenAchievements = 0.5f;
		UIOptionsManager l_Options = Single<UIOptionsManager>();
		l_Options.m_ToggleBtns = new UIToggleButton[2];
		l_Options.m_NotificationBtns = new UnityEngine.UI.Button[2];
		l_Options.m_NotificationIcons = new UnityEngine.UI.Image[2];
		l_Options.m_NotificationDescriptions = new TMPro.TextMeshProUGUI[2];
		UIMoreButtons l_More = Single<UIMoreButtons>();
		l_More.m_ButtonImgs = new UnityEngine.UI.Image[5];
		l_More.m_ButtonIcons = new UnityEngine.UI.Image[5];
		l_More.m_EnabledIcons = new Sprite[5];
		l_More.m_DisabledIcons = new Sprite[5];
		l_More.m_ButtonAlerts = new FlashingImage[5];
		l_More.m_ButtonsBtns = new UnityEngine.UI.Button[5];
		l_More.m_ImagesArray = new UnityEngine.UI.Image[5];

		// The all-time rows, which StatsManager fills after a ritual only, show from the first ritual on; each stat has the
		// icon of what it counts (tacos by default).
		string[] l_AllTime = { "TotalPlayedTime", "TacosSinceAlways", "SwipesSinceAlways", "IngrUsedSinceAlways", "DropsCollectedSinceAlways", "GameResets", "CosmicSeedsSinceAlways", "RelicUnlocked", "PerksUnlocked" };
		Dictionary<string, TacoBase.InlineGraphID> l_Icons = new Dictionary<string, TacoBase.InlineGraphID>
		{
			{ "CoinsFound", TacoBase.InlineGraphID.CHILICOIN }, { "TimeToNextDay", TacoBase.InlineGraphID.COUNTDOWN }, { "CityBaseTPS", TacoBase.InlineGraphID.TPSTACO },
			{ "PlayedTimeSinceReset", TacoBase.InlineGraphID.OPENTIME }, { "TotalPlayedTime", TacoBase.InlineGraphID.OPENTIME }, { "SwipesSinceReset", TacoBase.InlineGraphID.SWIPE },
			{ "SwipesSinceAlways", TacoBase.InlineGraphID.SWIPE }, { "IngrUsedSinceReset", TacoBase.InlineGraphID.SALSABONUS }, { "IngrUsedSinceAlways", TacoBase.InlineGraphID.SALSABONUS },
			{ "DropsCollectedSinceReset", TacoBase.InlineGraphID.TACODROP }, { "DropsCollectedSinceAlways", TacoBase.InlineGraphID.TACODROP }, { "LeveledChefsSinceReset", TacoBase.InlineGraphID.LEVELUP },
			{ "PrestigeLevels", TacoBase.InlineGraphID.PRESTIGE }, { "PinatasOpened", TacoBase.InlineGraphID.PINATA_1 }, { "SuperPinatasOpened", TacoBase.InlineGraphID.PINATA_2 },
			{ "MaxBonusSalsa", TacoBase.InlineGraphID.SALSABONUS }, { "QuestCompleted", TacoBase.InlineGraphID.CHILICOIN }, { "MuchaSuertesDone", TacoBase.InlineGraphID.LUCKY },
			{ "GameResets", TacoBase.InlineGraphID.RITUAL }, { "CosmicSeedsSinceAlways", TacoBase.InlineGraphID.PLANETSEED }, { "RelicUnlocked", TacoBase.InlineGraphID.MEDAL },
			{ "PerksUnlocked", TacoBase.InlineGraphID.PLANETSEED_ACTIVE }, { "LuckyChanceTriggered", TacoBase.InlineGraphID.LUCKY },
		};
		// Each stat's text is the "Stats" string named after its field.
		foreach (FieldInfo l_Field in SerializedFields(typeof(StatsManager)).Where(f => f.FieldType == typeof(StatsManager.Stat)))
		{
			StatsManager.Stat l_Stat = new StatsManager.Stat { m_Subgroup = l_Field.Name.Substring(2) };
			// The subgroup drops the "m_" prefix ("m_CoinsFound" → "CoinsFound"). Names containing
			// "Time" print as times, the coins found and prestige levels print limited, and the
			// rest print to four digits.
			l_Stat.m_PrintType = l_Field.Name.Contains("Time") ? PrintType.TimeFormat : l_Field.Name == "m_CoinsFound" || l_Field.Name == "m_PrestigeLevels" ? PrintType.Limited : PrintType.To4Digits;
			l_Stat.m_AfterResetOnly = l_AllTime.Contains(l_Stat.m_Subgroup);
			l_Stat.m_Inline = l_Icons.TryGetValue(l_Stat.m_Subgroup, out TacoBase.InlineGraphID l_Icon) ? l_Icon : TacoBase.InlineGraphID.TACO;
			l_Field.SetValue(Single<StatsManager>(), l_Stat);
		}
		IntroAnimManager l_Intro = Single<IntroAnimManager>();
		l_Intro.m_ResetSymbols = new Sprite[10];
		l_Intro.m_Scene01Stars = new ParticleSystem[3];
		l_Intro.m_Scene02Stars = new ParticleSystem[3];
		l_Intro.m_Scene03Stars = new ParticleSystem[3];
		l_Intro.m_Scene04Stars = new ParticleSystem[3];
		Single<LanguageChangePopup>().m_Buttons = new UnityEngine.UI.Button[7];
		Single<UIInventoryManager>().m_ItemButtons = new InventoryButton[6];
		Single<ScoreDisplay>().m_FramesRef = new UnityEngine.UI.Image[8];
		Single<PremiumStoreManager>().m_PremiumItems = Enumerable.Range(0, 15).Select(i =>
		{
			PremiumItem l_Item = Add<PremiumItem>("PremiumItem" + i);
			// Item i takes the i-th PremiumItemType, so the 15 items follow the enum's order.
			l_Item.m_Type = (TacoBase.PremiumItemType)i;
			return l_Item;
		}).ToArray();
		Single<LoadingManager>().m_FadeReferences = new UnityEngine.UI.Image[2];
	}

	// The ritual's cinematic: the animation events its clips carry (state, seconds into it, method). An animator with
	// events sits under its scene's object beside the relay that hands its calls to the manager; each lightning bolt
	// beside its LightningToAnimManager, bolt 0 telling the manager when the lightning ends.
	static void GiveResetEvents(ResetAnimManager _reset)
	{
		// Animators are made only at the ids used here: 0, 2 and 3 of the first scene and 0 of the
		// others. The remaining slots of m_Animator stay as they are.
		Animator l_Jade = ResetAnimator(_reset, 0, 0);
		l_Jade.AddEvent("0_Intro", 3f, "Scene01IntroFinished");
		for (int i = 0; i < 4; i++)
			l_Jade.AddEvent("0_Shake" + i, 0.5f, "Scene01BackToTapping");
		l_Jade.AddEvent("0_Beam", 0.5f, "Scene01BeamUp");
		l_Jade.AddEvent("0_Beam", 2f, "EndScene01");
		ResetAnimator(_reset, 0, 2).AddEvent("2_Intro", 1f, "Scene01PlayLid");
		ResetAnimator(_reset, 0, 3).AddEvent("3_WaitForLightning", 1f, "Scene01ToLightning");
		ResetAnimator(_reset, 1, 0).AddEvent("0_Loop", 3f, "EndScene02");
		ResetAnimator(_reset, 2, 0).AddEvent("0_Comet", 4f, "EndScene03");
		for (int b = 0; b < _reset.m_LightningManagers.Length; b++)
		{
			// Each bolt goes into m_LightningManagers, and its animator into m_LightningAnimators,
			// at the same index.
			LightningToAnimManager l_Bolt = _reset.m_LightningManagers[b] = Add<LightningToAnimManager>("Lightning" + b, _reset.m_Scene1GO.transform);
			l_Bolt.m_Animator = _reset.m_LightningAnimators[b] = l_Bolt.gameObject.AddComponent<Animator>();
			l_Bolt.m_IsCommunicator = b == 0;
			l_Bolt.m_Animator.AddEvent("LightningIdle", 0.3f, "DoLightningLoop");
			for (int i = 0; i < 4; i++)
				l_Bolt.m_Animator.AddEvent("3_Lightning" + i, 1f, "AnimFinished");
		}
	}

	static Animator ResetAnimator(ResetAnimManager _reset, int _scene, int _id)
	{
		GameObject l_Scene = new[] { _reset.m_Scene1GO, _reset.m_Scene2GO, _reset.m_Scene3GO }[_scene];
		// Each animator gets its own object named "<id>_Animator" under that scene's object,
		// beside the relay. _id must be under 8, the size Configure gave.
		return _reset.m_Scenes[_scene].m_Animator[_id] = Add<ResetObjectsToAnimManager>(_id + "_Animator", l_Scene.transform).gameObject.AddComponent<Animator>();
	}

	// Parts the code looks up with GetComponent on the objects it holds, and the blank art.
	static void Dress()
	{
		// Both kinds of globe get a body, a pointer and a text as children, set by name because
		// the fields may be private.
		foreach (MonoBehaviour l_Globe in EngineHost.FindAll<MonoBehaviour>().Where(c => c is GlobeTextTaco || c is CrowdGlobeText))
		{
			Set(l_Globe, "m_GlobeBody", Add<UnityEngine.UI.Image>("GlobeBody", l_Globe.transform).gameObject);
			Set(l_Globe, "m_GlobePointer", Add<UnityEngine.UI.Image>("GlobePointer", l_Globe.transform).gameObject);
			Set(l_Globe, "m_GlobeText", Add<TMPro.TextMeshProUGUI>("GlobeText", l_Globe.transform).gameObject);
		}

		// Any other array of engine objects holds one.
		foreach (MonoBehaviour l_Owner in EngineHost.FindAll<MonoBehaviour>().Where(c => c.GetType().Assembly == Game))
			foreach (FieldInfo l_Field in SerializedFields(l_Owner.GetType()))
				if (l_Field.FieldType.IsArray && l_Field.FieldType.GetElementType().Assembly == typeof(GameObject).Assembly && l_Field.GetValue(l_Owner) == null)
					l_Field.SetValue(l_Owner, Array.CreateInstance(l_Field.FieldType.GetElementType(), 1));

		// Popups, overlays, the space, the ritual and the counters start hidden: the game switches their canvases and cameras on.
		Type[] l_Shown = { typeof(UIOverlayManager), typeof(UIAchievementManager), typeof(UIInventoryManager), typeof(UIMenuManager), typeof(UIOptionsManager),
			typeof(UIRestaurantEditManager), typeof(UIStatsOverlayManager), typeof(UIStoreManager), typeof(QuestManager), typeof(UICarneManager),
			typeof(UICreditsManager), typeof(UIMapManager), typeof(PlanetController), typeof(ResetAnimManager), typeof(ScreenCounter), typeof(BarbacoatlAnimController), typeof(PopUpManager) };
		// Matched by exact field type, so a field typed as a subclass is left as it is.
		Type[] l_Hidden = { typeof(Canvas), typeof(Camera), typeof(Canvas[]), typeof(Camera[]) };
		// The owners are popups, by base class or by name, plus the classes listed.
		foreach (MonoBehaviour l_Owner in EngineHost.FindAll<MonoBehaviour>().Where(c => c is BasePopup || c.GetType().Name.EndsWith("Popup") || l_Shown.Contains(c.GetType())))
		{
			EngineHost.FillPlaceholders(l_Owner);	// the blanks of the arrays sized above, made now so that they can start hidden
			foreach (FieldInfo l_Field in SerializedFields(l_Owner.GetType()).Where(f => l_Hidden.Contains(f.FieldType)))
				foreach (Behaviour l_Part in (l_Field.GetValue(l_Owner) as Array ?? new[] { l_Field.GetValue(l_Owner) }).OfType<Behaviour>())
					l_Part.enabled = false;
		}

		SpriteResources l_Sprites = Single<SpriteResources>();
		foreach (FieldInfo l_Field in SerializedFields(typeof(SpriteResources)).Where(f => f.FieldType == typeof(Sprite[])))
			l_Field.SetValue(l_Sprites, Enumerable.Range(0, 31).Select(i => new Sprite { name = l_Field.Name + i }).ToArray());
		l_Sprites.m_SkyTints = new[] { Color.white, Color.white, Color.white, Color.white };
		Size(l_Sprites, "m_LandscapResources", 1);
		// The one landscape entry exists from Size; it gets four transitions with a blank sky and
		// city.
		l_Sprites.m_LandscapResources[0].m_LSTransitions = Enumerable.Range(0, 4).Select(i => new SpriteResources.LandscapeTransition { m_Sky = new Sprite(), m_City = new Sprite() }).ToArray();
	}
}
