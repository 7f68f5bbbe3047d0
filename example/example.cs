// The start: the host's part. It builds in code what the scene and the prefabs would hold, with src/'s own
// classes, then plays one mission on the engine stand-in's frame loop, steering as the player would.
// Arguments: [mission] [plane id]; a line a second tells how the mission goes.
using System;
using System.Linq;
using UnityEngine;

public static class example {
	/// <summary>
	/// Holds the components Main keeps using after the build: the camera scripts, the boundary
	/// whose alpha is logged, the mask and the spawner.
	/// </summary>
	public class scene {
		public cam_sys cam;
		public mark_sys marks;
		public bianjie boundary;
		public mask_effect mask;
		public WaveSpawner spawner;
	}

	static GameObject child(GameObject parent, string name) {
		GameObject c = new GameObject(name);
		c.transform.parent = parent.transform;
		return c;
	}

	// a plane type's prefab, wired as the inspector would: an inactive template
	public static GameObject make_plane(string name, int hp, float speed, float damage) {
		// The Player tag is what machinegun_sys's ray checks before dealing damage, and cam_sys
		// finds planes by it.
		GameObject plane = new GameObject(name) { tag = "Player" };
		// Physics.Raycast tests only SphereColliders, so this radius-6 sphere is the plane's whole
		// hit volume.
		plane.AddComponent<SphereCollider>().radius = 6;
		plane.AddComponent<Rigidbody>().useGravity = false;
		plane_sys sys = plane.AddComponent<plane_sys>();
		sys.plane_info = plane.AddComponent<plane_info>();
		sys.plane_info.max_hp = hp;
		sys.plane_info.player_name = name;
		plane.AddComponent<ai_sys>();
		plane.AddComponent<plane_manager>();
		plane_netsyc netsyc = plane.AddComponent<plane_netsyc>();
		netsyc.plane_sys = sys;
		netsyc.plane_info = sys.plane_info;
		plane.AddComponent<uLink.NetworkView>();
		sys.plane_speed = speed;
		sys.plane_rot = 60;
		sys.max_upangle = 50;
		sys.plane_enegy_max = 4;
		sys.machinegun_damage = damage;
		// Weapons scale from one base damage: swift's 2 gives shotgun 4 and sniper 20, heavy's 4
		// gives 8 and 40.
		sys.shootgun_damage = damage * 2;
		sys.sniper_damage = damage * 10;
		sys.plane_body = child(plane, "body");
		sys.plane_body.AddComponent<AudioSource>();
		sys.plane_body.transform.localEulerAngles = new Vector3(80, 0, 0);
		sys.machinegun_sys = child(plane, "machinegun").AddComponent<machinegun_sys>();
		sys.machinegun_sys.machinegun_coolspeed = 10;
		GameObject shootgun = child(plane, "shootgun");
		sys.shootgun_sys = shootgun.AddComponent<shootgun_sys>();
		sys.shootgun_sys.shootgun_spark = child(shootgun, "spark");
		sys.shootgun_sys.shootgun_reload_max = 2;
		shootgun.AddComponent<ParticleEmitter>();
		shootgun.AddComponent<AudioSource>();
		GameObject sniper = child(plane, "sniper");
		sys.sniper_sys = sniper.AddComponent<sniper_sys>();
		sys.sniper_sys.sniper_fire_spark = child(sniper, "spark");
		sys.sniper_sys.sniper_zidan = child(sniper, "bullet");
		sys.sniper_sys.sniper_zidan.AddComponent<sniper_sys>();
		sys.sniper_sys.sniper_dis = 800;
		sys.sniper_sys.sniper_reload_max = 3;
		sniper.AddComponent<ParticleEmitter>();
		sniper.AddComponent<AudioSource>();
		// Inactive, the template gets no Start or Update and no ray hits it, since the frame loop
		// and Physics use only active objects; Instantiate makes its copies active.
		plane.SetActive(false);
		return plane;
	}

	public static GameObject[] make_planes() {
		return new[] { make_plane("swift", 100, 40, 2), make_plane("heavy", 200, 30, 4) };
	}

	public static GameObject make_smoke() {
		GameObject smoke = new GameObject("smoke");
		smoke.AddComponent<Rigidbody>();
		smork_trail trail = smoke.AddComponent<smork_trail>();
		trail.trailRenderer = smoke.AddComponent<TrailRenderer>();
		trail.force = 200;
		smoke.SetActive(false);
		return smoke;
	}

	public static GameObject make_marker() {
		GameObject marker = new GameObject("marker");
		child(marker, "name").AddComponent<TextMesh>();
		marker.SetActive(false);
		return marker;
	}

	public static scene make_scene(GameObject[] planes) {
		scene s = new scene();
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 240, -150);
		cam.AddComponent<Camera>();
		s.cam = cam.AddComponent<cam_sys>();
		s.marks = cam.AddComponent<mark_sys>();
		s.marks.cam_sys = s.cam;
		// One inactive marker template serves both the target and the player marker fields.
		s.marks.target_point = s.marks.player_target_point = make_marker();
		cam.AddComponent<cam_effect>();
		GameObject boundary = new GameObject("bianjie");
		// The Renderer gives bianjie a material whose colour alpha Main logs each second.
		boundary.AddComponent<Renderer>();
		s.boundary = boundary.AddComponent<bianjie>();
		GameObject mask = new GameObject("mask");
		mask.AddComponent<Renderer>();
		s.mask = mask.AddComponent<mask_effect>();
		new GameObject("earth").AddComponent<earth_cloud>();
		new GameObject("back_manager").AddComponent<back_manager>().back_all = new[] { make_smoke() };
		s.spawner = new GameObject("WaveSpawner").AddComponent<WaveSpawner>();
		s.spawner.enemy_all = planes;
		return s;
	}

	public static void Main(string[] args) {
		// The mission number travels through PlayerPrefs and the plane id through a static; a
		// non-numeric argument makes int.Parse throw.
		PlayerPrefs.SetInt("mission", args.Length > 0 ? int.Parse(args[0]) : 0);
		loading.plane_id = args.Length > 1 ? int.Parse(args[1]) : 0;
		scene s = make_scene(make_planes());
		// One frame before spawning runs Start on the scene's active behaviours and moves
		// Time.time to 0.02; the inactive plane templates are skipped.
		Engine.Frame(0.02f);
		GameObject player = s.spawner.born_player();
		// The camera and boundary get the player directly rather than through cam_sys.findplayer.
		s.cam.player = s.boundary.player = player;
		// In this host StartCoroutine runs the routine at once up to its first yield; the rest
		// runs in later frames.
		s.spawner.StartCoroutine(s.spawner.born_first_wave(4));
		s.mask.bright();
		plane_sys flyer = player.GetComponent<plane_sys>();
		plane_info hp = player.GetComponent<plane_info>();
		// 1500 frames of 0.02 s make 30 simulated seconds.
		for (int f = 1; f <= 1500; f++) {
			// the player steers at the nearest enemy, boosts now and then and fires what is ready
			Transform target = s.spawner.transform.Cast<Transform>().Where(e => !e.GetComponent<plane_info>().dead).OrderBy(e => (e.position - player.transform.position).magnitude).FirstOrDefault();
			if (target != null) {
				// The offset is turned into the player's own frame: z ahead, x right, y up.
				Vector3 aim = Quaternion.Inverse(player.transform.rotation) * (target.position - player.transform.position);
				// A target behind gets a full turn (1, 0); otherwise each axis is offset / 10
				// clamped to ±1, so 5 right and 2 up give (0.5, 0.2) and 20 right already steers
				// fully.
				flyer.move_dir = aim.z < 0 ? new Vector2(1, 0) : new Vector2(Math.Clamp(aim.x / 10, -1, 1), Math.Clamp(aim.y / 10, -1, 1));
				// 300 matches the ray length that machinegun_sys.Start sets.
				if (aim.z > 0 && aim.z < 300) flyer.machinegun_firetime = 0.2f;
				if (aim.z > 0 && aim.z < 70) flyer.shootgun_fire();
				// Fires only when the sideways and vertical offsets together are under 5 units,
				// nearly dead ahead.
				if (aim.z > 0 && Math.Abs(aim.x) + Math.Abs(aim.y) < 5) flyer.sniper_fire();
			}
			// Every 400 frames, that is every 8 simulated seconds.
			if (f % 400 == 0) flyer.do_addspeed(3);
			Engine.Frame(0.02f);
			// Only every 50th frame, once a simulated second, reaches the log line; f / 50 is that
			// second.
			if (f % 50 > 0) continue;
			// The marker count takes the markers that have been moved off their local zero.
			Console.WriteLine("{0,2}s player {1} hp {2} energy {3:F1} | enemies:{4} | boundary alpha {5:F2} | markers {6}", f / 50,
				player.transform.position, hp.plane_hp, flyer.plane_enegy,
				string.Concat(s.spawner.transform.Cast<Transform>().Select(e => " " + e.GetComponent<plane_info>().player_name + " " + e.GetComponent<plane_info>().plane_hp)),
				s.boundary.renderer.material.color.a, s.marks.target_point_all.Count(m => m.transform.localPosition != Vector3.zero));
		}
	}
}
