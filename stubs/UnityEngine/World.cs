// Stand-in engine core (not Unity API): the objects in play, activation with Unity's message order,
// message dispatch by name, coroutines, Invoke, end-of-frame destruction, Instantiate, scenes and the
// placeholders for what the missing scenes and prefabs would set in the inspector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		/// <summary>Fixed count given to unset serialized arrays/lists of objects: covers the fixed indexes in src
		/// (at most [6]) and stays within loops that pair an array's Length with a 7-entry table
		/// (SceneIncubator's share boxes and Integers.GOLD_SHERE[index + 1]).</summary>
		internal const int PlaceholderCount = 7;
		/// <summary>Arrays the missing scenes and prefabs size by their content: the count a field name carries
		/// (SceneTalk.m2Buttons, m3Buttons: the 2- and 3-way choices), a library page's six slots (SceneLibrary
		/// pages six), PopupChInfo's six episodes (talk files ch<N>_1..6), the town's buildings by build_info
		/// (SceneTown's eight buildings, PopupBuildInfo's two story tabs: a building has levels 0 and 1), an event
		/// package's three item lines (PrefabEventPackage.Point has three columns) and the bottom bar's five tabs
		/// (Strings.TAB_SCENES), the share popup's eight slots (Integers.GOLD_SHERE), and the tabs of the shop (four
		/// layouts), the offer popup (three) and the gift boxes (four).</summary>
		static readonly Dictionary<string, int> sArrayCounts = new Dictionary<string, int> {
			{ "SceneTalk.m2Buttons", 2 }, { "SceneTalk.m3Buttons", 3 }, { "PrefabLibraryPage.mItems", 6 },
			{ "PopupChInfo.mBtnEpisode", 6 }, { "PopupChInfo.mEpisodeCheck", 6 }, { "PopupChInfo.mEpisodeNew", 6 },
			{ "SceneTown.mBuildings", 8 }, { "PopupBuildInfo.mTabButtons", 2 },
			{ "PrefabEventPackage.Label_name", 3 }, { "PrefabEventPackage.Label_number", 3 }, { "LayoutBottombar.mTabButtons", 5 },
			{ "PopupIncubatorUpgrade.mUpgradeItems", 5 }, { "PrefabPointPage.mItems", 6 }, { "LayoutShopPremium.mButtons", 6 },
			{ "SceneShop.mTabs", 4 }, { "PopupInapp.mTabs", 3 }, { "LayoutInapp2.mTabs", 4 },
			{ "PopupEvent.mButtons", 8 }, { "PopupEvent.mSpriteCompletes", 8 } };
		/// <summary>What the missing scenes (by name), prefabs (by Resources path) and the objects behind a field
		/// ("Type.field", given the array index) hold that no field names but a job needs: the tab scenes' top and
		/// bottom bars, the tabs of the shop, the offer popup and its gift boxes (one toggle group each, tab 0 on) and
		/// the layouts each tab shows (the premium and can layouts share the shop's tab 0), the daily quests' video and bonus rows, the
		/// inspector-only popups of Base, the event packages' background (first) and premium buttons, buttons
		/// named by their index, the share box in the incubator rather than in its popup, the town's panels, boxes
		/// and hidden pet icons, a renderer on the town characters, the offer popup's adventure and incubator layouts, the
		/// shop's premium buttons named by the offer tab they open (packages 0..5), the clips that play when the
		/// prologue or a quest toast is shown, the tap time label's end, and parts that start hidden.</summary>
		static readonly Dictionary<string, Action<GameObject, int>> sContent = new Dictionary<string, Action<GameObject, int>> {
			{ "Base", (g, i) => { Part(g, "PopupEvent", "PopupEvent"); Part(g, "PopupYellowId", "PopupYellowId"); } },
			{ "Incubator", Bars }, { "Town", Bars }, { "Adventure", Bars }, { "Event", Bars },
			{ "Shop", (g, i) => { Bars(g, i); string[] tabs = { "LayoutShopPremium", "LayoutShopCan", "LayoutShopPet", "LayoutShopThema", "LayoutShopSkin" };
				for (int l = 0; l < tabs.Length; l++) TabPart(g, g.mTransform.Find("mTabs" + Math.Max(l - 1, 0)).mGameObject, tabs[l]); } },
			{ "SceneShop.mTabs", (g, i) => Tab(g, i, 1) },
			{ "PopupInapp.mTabs", (g, i) => { Tab(g, i, 2); TabPart(g.mTransform.mParent.Find("mLayoutInappBox").mGameObject, g, "LayoutInapp" + (i + 1)); } },
			{ "LayoutInapp2.mTabs", (g, i) => { UIToggledObjects toggles = Tab(g, i, 3);
				Component item = TabPart(g.mTransform.mParent.mGameObject, g, "LayoutInapp2Item" + (i + 1));
				item.GetType().GetField("mToggles").SetValue(item, toggles); } },
			{ "PopupInapp.mLayoutAdventure", (g, i) => { Hidden(g, i); Part(g, null, "InappAdventure"); } },
			{ "PopupInapp.mLayoutIncubator", (g, i) => { Hidden(g, i); Part(g, null, "InappIncubator"); } },
			{ "LayoutShopPremium.mButtons", (g, i) => g.mName = new[] { "1", "1", "0", "2", "3", "4" }[i] },
			{ "Prologue", (g, i) => AutoClip(g) },
			{ "Prefab/QuestToast", (g, i) => { Hidden(g, i); Part(g, null, "PopupQuestToast"); AutoClip(g); } },
			{ "Prefab/AnimationTime", (g, i) => {
				UITweener move = (UITweener)Part(g, null, "PrefabAnimationTime", "TweenPosition").Own(typeof(TweenPosition));
				move.enabled = false;
				move.onFinished.Add(new EventDelegate((MonoBehaviour)g.Own(FindType("PrefabAnimationTime", typeof(Component))), "onAnimationEnd")); } },
			{ "SceneBase.ob_Vidoe", Hidden }, { "PopupGold.mSpriteCompletes", Hidden }, { "PopupEvent.mSpriteCompletes", Hidden },
			{ "PopupDailyQuest.mAdButtons", Hidden }, { "PopupGold.mAdButtons", Hidden }, { "SceneShop.mAdButtons", Hidden }, { "SceneBase.questIngToast", Hidden },
			{ "SceneIncubator.popupDailyQuest", (g, i) => { Part(g, "VideoQuestItem", "VideoQuestItem"); Part(g, "BonusQuestItem", "BonusQuestItem"); } },
			{ "SceneBase.popupEventPackage", (g, i) => Part(g, "sprite_bg") },
			{ "SceneIncubator.GridPremium", (g, i) => { for (int n = 1; n <= 4; n++) Part(g, "btn_premium_" + n, "PremiumPackageBtn"); } },
			{ "LayoutBottombar.mTabButtons", (g, i) => g.mName = i.ToString() },
			{ "SceneTown.mBuildings", (g, i) => { g.mName = i.ToString(); Part(g, null, "ButtonTown"); } },
			{ "PopupCanOpen.mShareBox", (g, i) => { Transform t = g.mTransform; while (t.mParent != null) t = t.mParent; g.mTransform.SetParent(t, false); } },
			{ "SceneTown.mLayerCharecters", (g, i) => Part(g, null, "UIPanel") },
			{ "TownPet.mObjectEmoticon", Hidden },
			{ "Prefab/TreasureBox", (g, i) => { g.tag = "TreasureBox"; Part(g, null, "TreasureBox", "BoxCollider2D"); } },
			{ "Prefab/SpineCharecter", (g, i) => Part(g, null, "MeshRenderer") } };
		/// <summary>Fields whose component the prefab holds on the script's own object, where the clip's events reach
		/// the script.</summary>
		static readonly HashSet<string> sOnOwner = new HashSet<string> { "PopupQuest.mAnimation", "PopupNews.mAnimation", "QuestIngToast.mAnimation" };
		static readonly string[] End = { "onAnimationEnd" };
		/// <summary>The events of the missing clips, by the script that receives them and the clip's name ("" the
		/// default clip): the prologue's ten messages and its end, the quest rewards', news' and toasts' ends.</summary>
		static readonly Dictionary<string, string[]> sClipEvents = new Dictionary<string, string[]> {
			{ "ScenePrologue.", Enumerable.Repeat("onMessageUpdate", 10).Concat(End).ToArray() },
			{ "PopupQuest.quest_complete_gold", End }, { "PopupQuest.quest_complete_gem", End }, { "PopupQuest.quest_complete_ticket", End },
			{ "PopupQuest.quest_complete_point", End }, { "PopupNews.news_build_open", End }, { "PopupNews.news_story_open", End },
			{ "QuestIngToast.", End }, { "PopupQuestToast.", End } };
		/// <summary>How deep placeholder components get their own fields filled.</summary>
		internal const int MaxFillDepth = 4;

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> sScenes = new List<GameObject>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<Object> sPendingDestroy = new List<Object>();
		static bool sQuitSent;

		sealed class Invocation { public MonoBehaviour owner; public string name; public double at; }

		// ---- life of the world ----

		/// <summary>Ends the world as a quitting player does (OnDisable, OnDestroy, so scripts drop their static
		/// event handlers); whatever those messages create is dropped without messages.</summary>
		internal static void Reset()
		{
			for (int pass = 0; pass < 3; pass++)
			{
				GameObject[] roots = sObjects.FindAll(g => !g.mDestroyed && g.mTransform.mParent == null).ToArray();
				if (roots.Length == 0) break;
				foreach (GameObject go in roots) DestroyNow(go);
			}
			foreach (GameObject go in sObjects.ToArray())
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents) c.mDestroyed = true;
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sScenes.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sPendingDestroy.Clear();
			sQuitSent = false;
		}

		internal static void Register(GameObject go) { sObjects.Add(go); }

		internal static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			WWW.WaitPending();

			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in sBehaviours.ToArray())
				{
					if (b.mStarted || !b.mOnEnabled || b.mDestroyed) continue;
					b.mStarted = true;
					any = true;
					Send(b, "Start");
				}
				if (!any) break;
			}
			foreach (MonoBehaviour b in sBehaviours.ToArray())
				if (b.mStarted && b.mOnEnabled && !b.mDestroyed) Send(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			Animation.Tick();
			foreach (MonoBehaviour b in sBehaviours.ToArray())
				if (b.mStarted && b.mOnEnabled && !b.mDestroyed) Send(b, "LateUpdate");
			RunCoroutines(true);
			FlushDestroys();
			if (Player.QuitRequested && !sQuitSent)
			{
				sQuitSent = true;
				SendToAll("OnApplicationQuit", null, false);
			}
			sObjects.RemoveAll(g => g.mDestroyed);
			sBehaviours.RemoveAll(b => b.mDestroyed);
		}

		internal static void SendToAll(string message, object value, bool hasArg)
		{
			foreach (MonoBehaviour b in sBehaviours.ToArray())
			{
				if (b.mDestroyed || !b.mAwoken) continue;
				MethodInfo m = Pick(b.GetType(), message, value, hasArg);
				if (m != null) Call(b, m, value, hasArg);
			}
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Candidates(Type type, string name)
		{
			if (sMethods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			sMethods[(type, name)] = found;
			return found;
		}

		/// <summary>The method a message reaches: with a value, a one-parameter method that takes it, else a
		/// parameterless one; without a value, a parameterless one, else a one-parameter one (given the default).</summary>
		static MethodInfo Pick(Type type, string name, object value, bool hasArg)
		{
			MethodInfo[] ms = Candidates(type, name);
			if (ms.Length == 0) return null;
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			if (!hasArg) return ms[0];
			return null;
		}

		static void Call(MonoBehaviour b, MethodInfo m, object value, bool hasArg)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { hasArg ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			if (result is IEnumerator routine) StartCoroutine(b, routine, m.Name);
		}

		internal static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = Pick(b.GetType(), message, null, false);
			if (m != null) Call(b, m, null, false);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
		{
			if (go.mDestroyed) return;
			bool found = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c.mDestroyed || !(c is MonoBehaviour b)) continue;
				MethodInfo m = Pick(b.GetType(), name, value, hasArg);
				if (m == null) continue;
				found = true;
				Call(b, m, value, hasArg);
			}
			if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- activation ----

		/// <summary>Brings every script under go in line with its active state (Awake, OnEnable, OnDisable).</summary>
		internal static void Refresh(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			Collect(go, list);
			foreach (MonoBehaviour b in list) Refresh(b);
		}

		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.mComponents) if (c is MonoBehaviour b) list.Add(b);
			foreach (Transform t in go.mTransform.mChildren) Collect(t.mGameObject, list);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (b.mDestroyed) return;
			GameObject go = b.mGameObject;
			if (go.activeInHierarchy && !b.mAwoken)
			{
				b.mAwoken = true;
				Send(b, "Awake");
				if (b.mDestroyed) return;
			}
			bool should = go.activeInHierarchy && b.mEnabled && !b.mDestroyed;
			if (should && !b.mOnEnabled)
			{
				b.mOnEnabled = true;
				Send(b, "OnEnable");
				if (go.Own(typeof(Renderer)) != null) Send(b, "OnBecameVisible");
			}
			else if (!should && b.mOnEnabled)
			{
				b.mOnEnabled = false;
				Send(b, "OnDisable");
			}
			if (!go.activeInHierarchy) StopCoroutines(b, null);
		}

		// ---- components ----

		internal static Component AddComponent(GameObject go, Type type) { return AddComponent(go, type, true, 0); }

		/// <summary>What a placeholder answers for a component it lacks.</summary>
		internal static Component AddFor(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Component)) return null;
			return AddComponent(go, type, true, 0);
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill, int depth)
		{
			if (go.mDestroyed) return null;
			if (type == typeof(Transform)) return go.mTransform;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " is not a component that can be added");
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && go.Own(r.m_Type0) == null) AddComponent(go, r.m_Type0, fill, depth);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (c is MonoBehaviour b) sBehaviours.Add(b);
			if (fill) Fill(c, depth);
			if (c is MonoBehaviour mb && go.activeInHierarchy) Refresh(mb);
			return c;
		}

		// ---- placeholders ----

		internal static bool IsProjectType(Type t) { return t.Assembly != typeof(Object).Assembly; }

		static bool IsObjectRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		/// <summary>Art and other assets (Sprite, Texture2D, AudioClip, Material, ...): blank placeholders too.</summary>
		static bool IsAssetRef(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !IsObjectRef(t) && t != typeof(Object) && !t.IsAbstract;
		}

		static bool IsRef(Type t) { return IsObjectRef(t) || IsAssetRef(t); }

		static bool Derives(Type t, string name)
		{
			for (Type x = t; x != null; x = x.BaseType) if (x.Name == name) return true;
			return false;
		}

		static bool IsSingleton(Type t)
		{
			for (Type x = t; x != null; x = x.BaseType)
				if (x.IsGenericType && x.GetGenericTypeDefinition().Name == "Singleton`1") return true;
			return false;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && IsProjectType(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
				}
		}

		/// <summary>Sets each unset serialized field of a project component as the inspector would have.</summary>
		internal static void Fill(Component c, int depth)
		{
			if (!IsProjectType(c.GetType())) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (ft == typeof(string))
				{
					if (v == null) f.SetValue(c, "");
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					Type et = ft.GetElementType();
					Array a = v as Array;
					if (IsRef(et))
					{
						if (a == null || a.Length == 0)
							a = Array.CreateInstance(et, sArrayCounts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int n) ? n : PlaceholderCount);
						for (int i = 0; i < a.Length; i++)
							if (Object.IsNull(a.GetValue(i) as Object)) a.SetValue(MakeRef(et, f.Name + i, c, depth, f.DeclaringType.Name + "." + f.Name, i), i);
						f.SetValue(c, a);
					}
					else if (a == null) f.SetValue(c, Array.CreateInstance(et, 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type et = ft.GetGenericArguments()[0];
					IList l = v as IList ?? (IList)Activator.CreateInstance(ft);
					if (IsRef(et))
					{
						if (l.Count == 0) for (int i = 0; i < PlaceholderCount; i++) l.Add(null);
						for (int i = 0; i < l.Count; i++)
							if (Object.IsNull(l[i] as Object)) l[i] = MakeRef(et, f.Name + i, c, depth, f.DeclaringType.Name + "." + f.Name, i);
					}
					f.SetValue(c, l);
				}
				else if (IsRef(ft))
				{
					if (Object.IsNull(v as Object)) f.SetValue(c, MakeRef(ft, f.Name, c, depth, f.DeclaringType.Name + "." + f.Name, 0));
				}
			}
		}

		/// <summary>A scene's, prefab's or field's content from sContent, if it has any.</summary>
		internal static void Content(string key, GameObject g, int index)
		{
			if (sContent.TryGetValue(key, out Action<GameObject, int> content)) content(g, index);
		}

		/// <summary>The events of a clip played on go, from the first of its scripts that sClipEvents names.</summary>
		internal static string[] ClipEvents(GameObject go, string clip)
		{
			foreach (Component c in go.mComponents)
				if (sClipEvents.TryGetValue(c.GetType().Name + "." + clip, out string[] events)) return events;
			return null;
		}

		/// <summary>An Animation that plays its default clip whenever the object is shown.</summary>
		static void AutoClip(GameObject g) { ((Animation)AddComponent(g, typeof(Animation))).mPlayWhenShown = true; }

		static void Hidden(GameObject g, int index) { g.mActiveSelf = false; }

		/// <summary>Makes g tab index of a toggle group: a UIToggle (tab 0 on), its label and the UIToggledObjects
		/// that shows its parts.</summary>
		static UIToggledObjects Tab(GameObject g, int index, int group)
		{
			UIToggle toggle = (UIToggle)AddComponent(g, typeof(UIToggle));
			toggle.group = group;
			toggle.value = index == 0;
			Part(g, "Label", "UILabel");
			return (UIToggledObjects)AddComponent(g, typeof(UIToggledObjects));
		}

		/// <summary>A part under parent that holds the component name and shows while the tab is on.</summary>
		static Component TabPart(GameObject parent, GameObject tab, string name)
		{
			GameObject g = parent.mTransform.BlankChild(name).mGameObject;
			g.mActiveSelf = ((UIToggle)tab.Own(typeof(UIToggle))).value;
			((UIToggledObjects)tab.Own(typeof(UIToggledObjects))).activate.Add(g);
			return Part(g, null, name).Own(FindType(name, typeof(Component)));
		}

		static void Bars(GameObject scene, int index) { Part(scene, "Topbar", "LayoutTopbar"); Part(scene, "Bottombar", "LayoutBottombar"); }

		/// <summary>Adds the components (by type name) to a new placeholder child of parent named name, or to
		/// parent itself when name is null; a popup (a Layer) starts inactive.</summary>
		static GameObject Part(GameObject parent, string name, params string[] components)
		{
			GameObject g = parent;
			if (name != null) g = parent.mTransform.BlankChild(name).mGameObject;
			foreach (string c in components)
			{
				Type t = FindType(c, typeof(Component));
				if (Derives(t, "Layer")) g.mActiveSelf = false;
				AddComponent(g, t, true, 0);
			}
			return g;
		}

		static object MakeRef(Type ft, string name, Component owner, int depth, string key, int index)
		{
			if (IsAssetRef(ft))
			{
				try { return Placeholder.Asset(ft, name); }
				catch (MissingMethodException) { return null; }
			}
			if (Derives(ft, "Scene"))
			{
				for (Transform t = owner.transform; t != null; t = t.mParent)
				{
					Component s = t.mGameObject.Own(ft);
					if (s != null) return s;
				}
				return FindObjectOfType(ft);
			}
			if (IsSingleton(ft))
			{
				try
				{
					PropertyInfo p = ft.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
					return p == null ? null : p.GetValue(null);
				}
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			}
			if (depth >= MaxFillDepth) return null;
			if (sOnOwner.Contains(key)) return owner.gameObject.Own(ft) ?? AddComponent(owner.gameObject, ft, true, depth + 1);
			if (ft != typeof(GameObject) && ft != typeof(Transform) && (ft.IsAbstract || ft == typeof(Component))) return null;
			GameObject g = owner.transform.BlankChild(name).mGameObject;
			if (Derives(ft, "Layer")) g.mActiveSelf = false;
			Content(key, g, index);
			if (ft == typeof(GameObject)) return g;
			if (ft == typeof(Transform)) return g.mTransform;
			return g.Own(ft) ?? AddComponent(g, ft, true, depth + 1);
		}

		// ---- finding ----

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				Component c = go.Own(type);
				if (c != null) return c;
			}
			return null;
		}

		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in sObjects.ToArray())
				{
					if (go.mTransform.mParent != null || go.name != rootName || !go.activeInHierarchy) continue;
					Transform t = slash < 0 ? go.mTransform : go.mTransform.Find(path.Substring(slash + 1));
					if (t != null && t.mGameObject.activeInHierarchy) return t.mGameObject;
				}
				return null;
			}
			foreach (GameObject go in sObjects.ToArray())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj) || sPendingDestroy.Contains(obj)) return;
			sPendingDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (sPendingDestroy.Count > 0)
			{
				Object[] list = sPendingDestroy.ToArray();
				sPendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				Collect(go, list);
				foreach (MonoBehaviour b in list)
					if (b.mOnEnabled && !b.mDestroyed) { b.mOnEnabled = false; Send(b, "OnDisable"); }
				foreach (MonoBehaviour b in list)
					if (b.mAwoken && !b.mDestroyed) Send(b, "OnDestroy");
				MarkDestroyed(go);
				if (go.mTransform.mParent != null) go.mTransform.mParent.mChildren.Remove(go.mTransform);
				sScenes.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.mGameObject); return; }
				if (c is MonoBehaviour b)
				{
					if (b.mOnEnabled) { b.mOnEnabled = false; Send(b, "OnDisable"); }
					if (b.mAwoken) Send(b, "OnDestroy");
					StopCoroutines(b, null);
					CancelInvoke(b, null);
				}
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else obj.mDestroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.mDestroyed = true;
			foreach (Component c in go.mComponents)
			{
				c.mDestroyed = true;
				if (c is MonoBehaviour b) { StopCoroutines(b, null); CancelInvoke(b, null); }
			}
			foreach (Transform t in go.mTransform.mChildren.ToArray()) MarkDestroyed(t.mGameObject);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return CloneObject(g, position);
			if (original is Component c)
			{
				GameObject copy = CloneObject(c.mGameObject, position);
				return copy.mComponents[c.mGameObject.mComponents.IndexOf(c)];
			}
			return original.CloneAsset();
		}

		static GameObject CloneObject(GameObject source, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			root.mName = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Fill(c, 0);
			if (position.HasValue) root.mTransform.localPosition = position.Value;
			root.mInWorld = true;
			Refresh(root);
			return root;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.mActiveSelf = source.mActiveSelf;
			copy.mPlaceholder = source.mPlaceholder;
			copy.tag = source.tag;
			copy.layer = source.layer;
			Transform st = source.mTransform, ct = copy.mTransform;
			ct.localPosition = st.localPosition;
			ct.localScale = st.localScale;
			ct.localEulerAngles = st.localEulerAngles;
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.mGameObject = copy;
				copy.mComponents.Add(n);
				if (n is MonoBehaviour b) sBehaviours.Add(b);
				if (c is Behaviour cb) ((Behaviour)n).mEnabled = cb.mEnabled;
				map[c] = n;
			}
			foreach (Transform child in st.mChildren)
			{
				if (child.mDestroyed) continue;
				GameObject cc = CopyTree(child.mGameObject, map);
				cc.mTransform.mParent = ct;
				ct.mChildren.Add(cc.mTransform);
			}
			return copy;
		}

		/// <summary>Copies what Unity would serialize: the serialized fields of project scripts, every field of
		/// stand-in library components; references inside the copied tree point at the copies.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool project = IsProjectType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (project && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is EventDelegate d && d.mTarget != null) return new EventDelegate((MonoBehaviour)CopyValue(d.mTarget, map), d.mMethodName);
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(CopyValue(x, map));
				return n;
			}
			return v;
		}

		// ---- scenes ----

		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		/// <summary>A type by its simple name across the loaded assemblies (Assembly-CSharp loaded if needed).</summary>
		internal static Type FindType(string name, Type baseType)
		{
			if (sTypes.TryGetValue(name, out Type found) && found != null) return found;
			found = Search(name, baseType);
			if (found == null)
			{
				try { System.Reflection.Assembly.Load(new AssemblyName("Assembly-CSharp")); } catch (Exception) { }
				found = Search(name, baseType);
			}
			sTypes[name] = found;
			return found;
		}

		static Type Search(string name, Type baseType)
		{
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract) return t;
			}
			return null;
		}

		internal static AsyncOperation LoadScene(string name)
		{
			Type type = FindType("Scene" + name, typeof(MonoBehaviour));
			GameObject root = new GameObject(name);
			sScenes.Add(root);
			if (type == null) Debug.LogError("Scene '" + name + "' couldn't be loaded: no class Scene" + name);
			else AddComponent(root, type, true, 0);
			Content(name, root, 0);
			return new AsyncOperation { mDoneFrame = Time.frameCount + 1 };
		}

		internal static bool UnloadScene(string name)
		{
			GameObject root = sScenes.Find(g => !g.mDestroyed && g.name == name);
			if (root == null) return false;
			sScenes.Remove(root);
			Destroy(root);
			return true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.mDestroyed || !owner.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { mOwner = owner, mRoutine = routine, mMethodName = methodName };
			c.mStack.Push(routine);
			sCoroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value)
		{
			MethodInfo m = Pick(owner.GetType(), methodName, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(owner, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			return StartCoroutine(owner, routine, methodName);
		}

		static void Advance(Coroutine c)
		{
			while (!c.mDone)
			{
				IEnumerator top = c.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					c.mDone = true;
					return;
				}
				if (c.mDone) return;
				if (!moved)
				{
					c.mStack.Pop();
					if (c.mStack.Count == 0) { c.mDone = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.mStack.Push(nested); continue; }
				if (y is Coroutine child && child.mDone) continue;
				c.mWait = y;
				c.mYieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) c.mResumeAt = Time.sTime + w.mSeconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.mWait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.mYieldFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.sTime + 1e-6 >= c.mResumeAt;
			if (w is Coroutine other) return other.mDone;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone) continue;
				if (c.mOwner.mDestroyed || !c.mOwner.mGameObject.activeInHierarchy) { c.mDone = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
				if (c.mDone) ResumeWaiters(c);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}

		/// <summary>A coroutine waiting for one that just ended goes on in the same frame.</summary>
		static void ResumeWaiters(Coroutine done)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone || !ReferenceEquals(c.mWait, done)) continue;
				if (c.mOwner.mDestroyed || !c.mOwner.mGameObject.activeInHierarchy) { c.mDone = true; continue; }
				Advance(c);
				if (c.mDone) ResumeWaiters(c);
			}
		}

		/// <summary>Stops the owner's coroutines that match key (null: all; an IEnumerator, Coroutine or method name).</summary>
		internal static void StopCoroutines(MonoBehaviour owner, object key)
		{
			foreach (Coroutine c in sCoroutines)
			{
				if (c.mDone || !ReferenceEquals(c.mOwner, owner)) continue;
				if (key == null || ReferenceEquals(key, c) || ReferenceEquals(key, c.mRoutine)
					|| (key is string s && s == c.mMethodName))
					c.mDone = true;
			}
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			sInvokes.Add(new Invocation { owner = owner, name = name, at = Time.sTime + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			sInvokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in sInvokes.ToArray())
			{
				if (i.at > Time.sTime + 1e-6 || !sInvokes.Contains(i)) continue;
				sInvokes.Remove(i);
				if (!i.owner.mDestroyed) Send(i.owner, i.name);
			}
		}
	}
}
