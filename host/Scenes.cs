/*
 * Stands in for the game's scenes and assets. RegisterArt fills Resources with named blank sounds,
 * textures, sky materials and five enemy prefabs. Build, given a scene name, creates that scene's
 * objects: the stage select gets a camera with StageSelection, skins, a skybox and a ground plane,
 * while stage1 gets the maze's camera scripts, joystick, player, goal, labels and prefabs. Private
 * fields that a scene would fill are written by reflection through Set, so every field name here
 * must match the scripts exactly.
 */
using System.Reflection;
using UnityEngine;

namespace MazeHost
{
	/// <summary>Builds the scenes in code as the Unity scenes hold them, and registers blank placeholder art.</summary>
	public static class Scenes
	{
		/// <summary>
		/// Each name becomes a one-second clip under Sound/ that is named by the bare name, which
		/// is what a play prints.
		/// </summary>
		static readonly string[] Sounds = {
			"uni1491", "uni1492", "uni1494", "uni1474", "uni1475", "tugi", "uni1510", "uni1503", "bomb_drop_01", "clean_short_jump_01",
			"cute_rising_sequence_01", "magic_01", "explosion_short_punchy_rnd_01", "rocket_whoosh_rnd_01", "straight_jump_01",
			"yoroshiku", "otsukare", "rock", "pop", "reggae", "ska", "hiphop" };
		static readonly string[] Textures = {
			"Floor/smileFloor", "Floor/2toneFloor", "Floor/heartFloor", "Floor/skullFloor", "Floor/starFloor",
			"wall/snowWall", "wall/sixtiesWall", "wall/diamondWall", "wall/polkadotsWall", "wall/blockWall", "wall/sixtiesBlueWall" };
		/// <summary>
		/// These are registered as materials named by their full path, so PrintScreen shows that
		/// path once one is set on the skybox.
		/// </summary>
		static readonly string[] Skies = { "Skybox/Sunny 01A", "Skybox/Night 01A", "SkyBox Volume 2/DeepSpaceGreen/DSG" };

		public static void RegisterArt()
		{
			foreach (string sound in Sounds) Resources.Add("Sound/" + sound, new AudioClip(1f) { name = sound });
			foreach (string texture in Textures) Resources.Add(texture, new Texture2D(texture));
			foreach (string sky in Skies) Resources.Add(sky, new Material(sky));
			// Builds enemy prefabs Enemy2D_1 to Enemy2D_5, tagged sphere, which is the tag that
			// PrintScreen counts as enemies.
			for (int i = 1; i <= 5; i++) {
				GameObject enemy = Engine.Prefab("Enemy2D_" + i);
				enemy.tag = "sphere";
				enemy.AddComponent<Rigidbody>();
				enemy.AddComponent<SphereCollider>();
				enemy.AddComponent<MazeEnemy2DScript>();
				Child(enemy, "Sprite").AddComponent<SpriteRenderer>();
				Resources.Add("enemy/Enemy2D_" + i, enemy);
			}
		}

		public static void Build(string scene)
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			if (scene == "stageSelection") {
				StageSelection selection = camera.AddComponent<StageSelection>();
				Set(selection, "_guiSkin", new GUISkin());
				Set(selection, "_guiSkinIPad", new GUISkin());
				camera.AddComponent<Skybox>();
				new GameObject("Plane").AddComponent<MeshRenderer>();
			} else if (scene == "stage1") {
				BuildMaze(camera);
			}
		}

		static void BuildMaze(GameObject camera)
		{
			MazeAppScript app = camera.AddComponent<MazeAppScript>();
			HPBer hpBer = camera.AddComponent<HPBer>();
			CameraViewScript view = camera.AddComponent<CameraViewScript>();
			camera.AddComponent<AudioSource>().loop = true;
			camera.AddComponent<Skybox>();

			GameObject joystick = new GameObject("Joystick");
			joystick.AddComponent<GUITexture>();
			TouchPadSwipe pad = joystick.AddComponent<TouchPadSwipe>();
			pad.sensitivity = -1f;	// a swipe up walks forward, a swipe left turns left
			pad.swipeScale = 4f;

			GameObject unitychan = new GameObject("unitychan");
			unitychan.AddComponent<Rigidbody>();
			unitychan.AddComponent<SphereCollider>();
			unitychan.AddComponent<Animator>();
			// The player's private _joystick field gets the TouchPadSwipe;
			// UnityChanControlScriptWithRgidBody reads its position in FixedUpdate and tints its
			// GUITexture in Update.
			Set(unitychan.AddComponent<UnityChanControlScriptWithRgidBody>(), "_joystick", pad);
			view.target = unitychan.transform;

			GameObject goal = new GameObject("goal");
			goal.AddComponent<SphereCollider>().isTrigger = true;
			goal.AddComponent<MazeGoalScript>();
			GameObject marker = new GameObject("GoalMarker");
			marker.AddComponent<GoalMarkerScript>();
			new GameObject("GUIText").AddComponent<GUIText>();
			GameObject plane = new GameObject("Plane");
			plane.AddComponent<MeshRenderer>();

			// The bars are 180 and 190 wide, each placed at inset (10, -40) and 20 high.
			hpBer._HPBer = Texture("HPBer", 180);
			hpBer._HPBerBack = Texture("HPBerBack", 190);
			Set(hpBer, "_appScript", app);

			GameObject wall = Engine.Prefab("Wall");
			wall.tag = "ob_wall";
			wall.AddComponent<MeshRenderer>();
			GameObject sphere = Engine.Prefab("Sphere");
			sphere.AddComponent<SphereCollider>();
			sphere.AddComponent<MeshRenderer>();
			GameObject itemText = Engine.Prefab("ItemText");
			itemText.AddComponent<GUIText>();

			// These are name and value pairs for MazeAppScript's fields; a misspelt name makes
			// GetField return null and Set throw.
			object[] fields = {
				"_spherePrf", sphere, "_wallPrf", wall, "_goalMarker", marker, "_unitychan", unitychan,
				"_unitychanMesh", Child(unitychan, "mesh"), "_unitychanReference", Child(unitychan, "Reference"),
				"_EffectGoal", Engine.Prefab("EffectGoal"), "_EffectDestroy", Engine.Prefab("EffectDestroy"),
				"_EffectItem", Engine.Prefab("EffectItem"), "_EffectDamage", Engine.Prefab("EffectDamage"),
				"_HPTexture", Text("HPText"), "_TimeTexture", Text("TimeText"), "_stageNoText", Text("StageNoText"), "_ground", plane,
				"_itemClock", Item("ItemClock", 0), "_itemLife1", Item("LovePotion", 1), "_itemLife2", Item("RabbitWing", 2), "_itemText", itemText,
				"_gameOverViewSkin", new GUISkin(), "_gameOverViewSkinIpad", new GUISkin(),
				"_joystick", joystick, "_joystickBackground", Texture("JoystickBackground", 200) };
			// The loop steps by two, so the list must keep an even length.
			for (int i = 0; i < fields.Length; i += 2) Set(app, (string)fields[i], fields[i + 1]);
		}

		/// <summary>
		/// Each item is tagged item, which PrintScreen counts, and gets a trigger collider and the
		/// given number in Item._itemNo.
		/// </summary>
		static GameObject Item(string name, int itemNo)
		{
			GameObject item = Engine.Prefab(name);
			item.tag = "item";
			item.AddComponent<SphereCollider>().isTrigger = true;
			item.AddComponent<MeshRenderer>();
			item.AddComponent<Item>()._itemNo = itemNo;
			return item;
		}

		/// <summary>
		/// The child is made in the scene and then reparented; the parent setter takes it off the
		/// engine's root list.
		/// </summary>
		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		static GUIText Text(string name) { return new GameObject(name).AddComponent<GUIText>(); }

		static GUITexture Texture(string name, float width)
		{
			GUITexture texture = new GameObject(name).AddComponent<GUITexture>();
			texture.pixelInset = new Rect(10, -40, width, 20);
			return texture;
		}

		/// <summary>Wires a serialized field by name, as the scene file would.</summary>
		static void Set(object script, string field, object value)
		{
			// The lookup covers only the script's runtime type, public or not, so a private field
			// declared on a base class is not found.
			script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
		}
	}
}
