/*
 * Drives the scene's spawner, background, boundary, camera, markers and mask, and checks counts,
 * positions, hp and colours. The inputs are PlayerPrefs and loading fields, frame runs and
 * coroutines started directly. enemies lists the spawner's children, and smokes counts objects
 * named smoke. marked reads the names on markers that have been moved away from zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class world_tests : game {
	[Fact]
	public void waves_bring_enemies_one_every_three_seconds() {
		PlayerPrefs.SetInt("mission", 31); // ids from 10, capped at the last type
		planes[1].GetComponent<plane_sys>().stop = true;
		s.spawner.StartCoroutine(s.spawner.born_first_wave(2));
		// 0.96 s runs 48 frames and 0.1 s runs 5 more, so the first enemy comes between frame 48
		// and frame 53. The second comes about 3 s after it.
		run(0.96f);
		Assert.Empty(enemies());
		run(0.1f);
		Assert.Single(enemies());
		run(2.8f);
		Assert.Single(enemies());
		run(0.3f);
		Assert.Equal(2, enemies().Length);
		foreach (GameObject e in enemies()) {
			Vector3 p = e.transform.position;
			Assert.True(p.x >= -300 && p.x < 300 && p.z >= -300 && p.z < 300 && p.y >= 170 && p.y <= 260);
			plane_info info = e.GetComponent<plane_info>();
			Assert.Equal("heavy", info.player_name);
			// The heavy type comes in as an enemy with 60 hp, while born_player gives the same
			// type 300.
			Assert.Equal(60, info.max_hp);
			Assert.Equal(60, info.plane_hp);
		}
		s.spawner.StartCoroutine(s.spawner.born_last_wave(1));
		// born_last_wave(1) adds one more enemy after about 2 s.
		run(1.96f);
		Assert.Equal(2, enemies().Length);
		run(0.1f);
		Assert.Equal(3, enemies().Length);
	}

	[Fact]
	public void ace_fight_brings_the_ace_stronger_and_the_player_weaker() {
		loading.acefight = true;
		PlayerPrefs.SetInt("ace", 0);
		// born_enemy has placed the ace before any frame runs.
		s.spawner.StartCoroutine(s.spawner.born_enemy(1));
		plane_info ace = enemies()[0].GetComponent<plane_info>();
		Assert.Equal("swift", ace.player_name);
		Assert.Equal(130, ace.max_hp);
		Assert.Equal(110, s.spawner.born_player().GetComponent<plane_info>().max_hp);
	}

	[Fact]
	public void hangar_shows_one_stopped_silent_plane() {
		// born_plane keeps only the latest plane, and the first is gone after a few frames. The
		// shown one is held still at (0, 1, 0), doubled in size and silent, with the second type's
		// damages of 4, 8 and 40.
		GameObject first = s.spawner.born_plane(0).gameObject;
		plane_sys shown = s.spawner.born_plane(1);
		Assert.Equal(new Vector3(0, 1, 0), shown.transform.position);
		Assert.Equal(new Vector3(2, 2, 2), shown.transform.localScale);
		Assert.False(shown.GetComponent<ai_sys>().enabled);
		Assert.Equal(4, shown.machinegun_sys.machinegun_damage);
		Assert.Equal(8, shown.shootgun_sys.shootgun_damage);
		Assert.Equal(40, shown.sniper_sys.sniper_damage);
		Assert.All(shown.GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0, a.volume));
		run(0.1f);
		Assert.False(first);
		Assert.Equal(Vector3.zero, shown.rigidbody.velocity);
		Assert.Equal(new Vector3(0, 1, 0), shown.transform.position);
	}

	[Fact]
	public void player_is_born_with_more_hp_and_no_ai() {
		loading.plane_id = 1;
		GameObject player = s.spawner.born_player();
		Assert.Equal(new Vector3(0, 240, -100), player.transform.position);
		Assert.Equal("heavy", player.GetComponent<plane_info>().player_name);
		Assert.Equal(300, player.GetComponent<plane_info>().max_hp);
		Assert.False(player.GetComponent<ai_sys>().enabled);
	}

	static int smokes() { return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "smoke"); }

	[Fact]
	public void background_adds_a_piece_each_second() {
		run(0.02f);
		Assert.Equal(1, smokes());
		run(2.1f);
		Assert.Equal(3, smokes());
	}

	[Fact]
	public void smoke_is_thrown_falls_and_goes() {
		smork_trail smoke = ((GameObject)Object.Instantiate(example.make_smoke(), Vector3.zero, Quaternion.identity)).GetComponent<smork_trail>();
		run(0.02f);
		TrailRenderer trail = smoke.trailRenderer;
		Assert.True(trail.enabled && trail.endWidth >= 1 && trail.endWidth <= 7 && trail.startWidth <= 0.6f && trail.time <= 4.3f);
		Vector3 thrown = smoke.rigidbody.velocity;
		Assert.True(smoke.rigidbody.drag <= 1 && thrown.x != 0 && thrown.z != 0);
		run(0.5f);
		Assert.True(smoke.rigidbody.velocity.y < thrown.y - 2 && smoke.transform.position != Vector3.zero);
		// The wait grows with endWidth, and by its end the smoke object must be destroyed.
		run(trail.endWidth + 1.6f);
		Assert.False(smoke);
	}

	[Fact]
	public void boundary_warns_outside_the_box() {
		s.boundary.player = plane(0, 0).gameObject;
		run(0.02f);
		Assert.Equal(0, s.boundary.renderer.material.color.a);
		s.boundary.player.transform.position = new Vector3(0, 450, 0);
		run(1);
		float outside = s.boundary.renderer.material.color.a;
		// Above the box at y 450, the warning alpha climbs to 0.5 to 0.7 in one second. Back
		// inside, it drops by at least 0.2 in a second but stays at 0.1 or more.
		Assert.InRange(outside, 0.5f, 0.7f);
		s.boundary.player.transform.position = new Vector3(0, 200, 0);
		run(1);
		Assert.InRange(s.boundary.renderer.material.color.a, 0.1f, outside - 0.2f);
	}

	[Fact]
	public void camera_sways_with_the_device() {
		Input.acceleration = new Vector3(1, 0, 0);
		run(4);
		// A sideways tilt of 1, held for 4 s, settles the camera at x 6.6.
		Assert.Equal(6.6, s.cam.transform.position.x, 0.01);
	}

	[Fact]
	public void earth_turns_two_degrees_a_second() {
		run(1.5f);
		// At two degrees a second, 1.5 s is 75 frames and turns the earth 3 degrees.
		Assert.Equal(3, GameObject.Find("earth").transform.eulerAngles.y, 0.05);
	}

	[Fact]
	public void markers_stand_over_planes_ahead_and_teammates() {
		Transform team = new GameObject("red").transform;
		plane_sys me = plane(0, -100, team), mate = plane(20, 50, team), foe = plane(-30, 100);
		// Seen from the camera's player at z -100, the plane at z -300 is behind it and gets no
		// marker.
		plane(0, -300).plane_info.player_name = "behind";
		mate.plane_info.player_name = "mate";
		foe.plane_info.player_name = "foe";
		s.cam.player = me.gameObject;
		run(0.6f);
		Assert.Equal(new[] { "foe", "mate" }, marked());
		Object.Destroy(foe.gameObject);
		run(0.6f);
		Assert.Equal(new[] { "mate" }, marked());
	}

	string[] marked() {
		// Markers not in use sit at local zero, and each one in use is placed 2 units beyond the
		// camera along z.
		GameObject[] marks = s.marks.target_point_all.Concat(s.marks.player_target_point_all).Where(m => m.transform.localPosition != Vector3.zero).ToArray();
		Assert.All(marks, m => Assert.Equal(s.cam.transform.position.z + 2, m.transform.position.z, 0.01));
		return marks.Select(m => ((TextMesh)m.GetComponentInChildren(typeof(TextMesh))).text).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void mask_fades_bright_and_dark() {
		run(0.02f);
		Assert.Equal(1, s.mask.renderer.material.color.a);
		s.mask.bright();
		run(0.5f);
		// bright fades alpha at 1.5 a second, so 1 - 0.75 = 0.25 after 0.5 s, and it stops at 0.
		// dark raises it at the same rate, reaching 0.6 in 0.4 s.
		Assert.Equal(0.25, s.mask.renderer.material.color.a, 0.02);
		run(0.2f);
		Assert.Equal(0, s.mask.renderer.material.color.a);
		s.mask.dark();
		run(0.4f);
		Assert.Equal(0.6, s.mask.renderer.material.color.a, 0.02);
	}
}
