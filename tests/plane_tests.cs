/*
 * Exercises one plane's setup, death and rebirth, flight and energy moves in scenes built by the
 * game base class. Time is advanced with run, and the plane's methods are called directly. The
 * setup tests go through plane_manager, which is only fetched after one frame has run, so that the
 * plane's components have started. The flight tests then set fields such as move_dir, crash and
 * plane_enegy, and check positions, angles and flags after fixed numbers of 0.02 s frames.
 */
using UnityEngine;
using Xunit;

public class plane_tests : game {
	/// <summary>
	/// The fourteen comma-separated numbers are read back by the first test in this order: hp,
	/// three unchecked zeros, speed, turn rate, energy max and rate, machine-gun damage and
	/// cooling, shotgun damage and reload, then sniper damage and reload. data puts a
	/// slash-separated player part before the question mark, with the name first.
	/// </summary>
	const string stats = "300,0,0,0,55,70,6,2,7,12,15,3,90,4", data = "ace/a/b/c/d/1/e/f/0?" + stats;
	plane_sys p;
	Transform group;

	// a started plane, and the group object it is to join
	plane_manager manager(string group_name) {
		group = new GameObject(group_name).transform;
		p = plane(0, 0);
		// run(0.02f) is exactly one frame, since 0.02 * 50 - 0.5 = 0.5 leaves only i = 0 below the
		// limit.
		run(0.02f);
		return p.GetComponent<plane_manager>();
	}

	[Fact]
	public void network_player_takes_name_and_stats_from_its_data() {
		plane_manager m = manager("blue");
		m.StartCoroutine(m.setup_player("blue", data));
		Assert.Equal(group, p.transform.parent);
		Assert.Equal("ace", p.plane_info.player_name);
		Assert.Equal(300, p.plane_info.plane_hp);
		Assert.Equal(new[] { 55, 70, 6, 2f }, new[] { p.plane_speed, p.plane_rot, p.plane_enegy_max, p.plane_enegy_speed });
		Assert.Equal(7, p.machinegun_sys.machinegun_damage);
		Assert.Equal(12, p.machinegun_sys.machinegun_coolspeed);
		Assert.Equal(new[] { 15, 3, 90, 4f }, new[] { p.shootgun_sys.shootgun_damage, p.shootgun_sys.shootgun_reload_max, p.sniper_sys.sniper_damage, p.sniper_sys.sniper_reload_max });
	}

	[Fact]
	public void network_player_keeps_its_stats_on_bad_data() {
		plane_manager m = manager("blue");
		// Each string must be rejected: one has too few fields, and two have a sixth field of 2 or
		// -1 instead of 1. The plane then keeps the first type's defaults of swift, 100 hp and
		// speed 40.
		foreach (string bad in new[] { "ace/a/b", data.Replace("/1/", "/2/"), data.Replace("/1/", "/-1/") }) {
			m.StartCoroutine(m.setup_player("blue", bad));
			Assert.Equal("swift", p.plane_info.player_name);
			Assert.Equal(100, p.plane_info.max_hp);
			Assert.Equal(40, p.plane_speed);
		}
	}

	[Fact]
	public void computer_plane_is_set_up_with_ai_and_less_hp() {
		plane_manager m = manager("red");
		m.StartCoroutine(m.setup_ai("red", stats));
		Assert.True(p.GetComponent<ai_sys>().enabled);
		Assert.Equal(group, p.transform.parent);
		// The same 300 hp in the stats string gives a computer plane only 105.
		Assert.Equal(105, p.plane_info.plane_hp);
		Assert.Equal(55, p.plane_speed);
		Assert.Equal(new[] { "COM", "COM", "COM", "COM" }, new[] { p.plane_info.player_name, p.machinegun_sys.playername, p.shootgun_sys.playername, p.sniper_sys.playername });
		Assert.Equal(90, p.sniper_sys.sniper_damage);
	}

	[Fact]
	public void shot_down_plane_is_reborn_at_its_spawn_point() {
		Transform blue = new GameObject("blue").transform;
		new GameObject("spawn 0").transform.parent = blue;
		Transform spawn = new GameObject("spawn 1").transform;
		spawn.position = new Vector3(50, 300, 60);
		spawn.parent = blue;
		plane_sys p = plane(0, 0, blue);
		run(0.02f);
		p.plane_info.gotdamage(500, "foe", 2);
		p.plane_enegy = 2;
		p.machinegun_sys.machinegun_overheat_count = 30;
		p.shootgun_sys.shootgun_reload = p.sniper_sys.sniper_reload = 3;
		plane_manager manager = p.GetComponent<plane_manager>();
		// With these arguments the plane is put on spawn 1 at once and stays dead. After 1 s it is
		// alive with hp, heat, reloads and energy reset, and the camera takes it up only a second
		// after that.
		manager.StartCoroutine(manager.reborn(1, 1));
		Assert.Equal(spawn.position, p.transform.position);
		Assert.True(p.plane_info.dead);
		run(1.02f);
		Assert.False(p.plane_info.dead);
		Assert.Equal(100, p.plane_info.plane_hp);
		Assert.Equal(new[] { 0, 0, 0, 0f }, new[] { p.machinegun_sys.machinegun_overheat_count, p.shootgun_sys.shootgun_reload, p.sniper_sys.sniper_reload, p.plane_enegy });
		Assert.Null(s.cam.player);
		run(1.02f);
		Assert.Equal(p.gameObject, s.cam.player);
	}

	[Fact]
	public void plane_dies_only_when_its_hp_is_gone() {
		plane_info p = plane(0, 0).plane_info;
		run(0.02f);
		p.gotdamage(60, "foe", 0);
		Assert.Equal(40, p.plane_hp);
		Assert.False(p.dead);
		p.gotdamage(40, "foe", 1);
		Assert.True(p.dead);
	}

	[Fact]
	public void plane_flies_turns_levels_and_crashes() {
		plane_sys p = plane(0, 0);
		run(1);
		// At the default speed of 40, a plane flies 40 units along +z in one second.
		Assert.InRange((p.transform.position - new Vector3(0, 200, 40)).magnitude, 0, 0.01);
		p.move_dir = new Vector2(1, -1);
		run(2);
		Vector3 turned = p.transform.eulerAngles;
		Assert.Equal(50, turned.x, 0.01);
		Assert.InRange(turned.y, 60, 180);
		Assert.InRange(turned.z, 180, 355);
		p.move_dir = new Vector2(0, 0);
		run(3);
		Assert.True(p.transform.eulerAngles.z > 359 || p.transform.eulerAngles.z < 1);
		Assert.True(p.transform.position.y < 200 && p.transform.position.x > 0);
		p.crash = true;
		float height = p.transform.position.y, roll = p.transform.eulerAngles.z;
		run(0.1f);
		Assert.True(p.transform.position.y < height - 3);
		// Crashing drops the plane more than 3 units and rolls it 25 degrees within five frames.
		Assert.Equal((roll + 25) % 360, p.transform.eulerAngles.z, 1.0);
	}

	[Fact]
	public void boost_lasts_while_energy_does() {
		plane_sys p = plane(0, 0);
		run(0.02f);
		p.do_addspeed(30);
		run(2);
		Assert.InRange(p.plane_addspeed, 20, 55);
		Assert.InRange(p.plane_enegy, 0.3f, 0.5f);
		// plane_enegy rises as energy is spent, so a value of 3.99 sets plane_out_enegy within
		// five frames. Boost then fades, and the flag clears only after plane_enegy has come back
		// down.
		p.plane_enegy = 3.99f;
		run(0.1f);
		Assert.True(p.plane_out_enegy);
		run(2);
		Assert.True(p.plane_out_enegy && p.plane_addspeed < 1 && p.plane_enegy < 3);
		run(3);
		Assert.False(p.plane_out_enegy);
		run(1);
		Assert.True(p.plane_addspeed > 10);
	}

	[Fact]
	public void cobra_raises_the_body_and_lifts_the_plane() {
		plane_sys p = plane(0, 0);
		run(0.02f);
		p.do_yanjingshe(3);
		Assert.Equal(1.5f, p.plane_enegy);
		run(0.5f);
		Assert.InRange(p.plane_body.transform.localEulerAngles.x, 0, 15);
		Assert.True(p.rigidbody.velocity.y > 30 && p.rigidbody.velocity.z < 10);
		p.do_yanjingshe(0);
		run(0.5f);
		Assert.Equal(80, p.plane_body.transform.localEulerAngles.x);
	}

	[Fact]
	public void cobra_needs_level_body_and_energy() {
		plane_sys p = plane(0, 0);
		run(0.02f);
		p.plane_enegy = 2.6f;
		// The cobra adds 1.5 to plane_enegy, so it is refused from 2.6. With the body already
		// pitched to 70 it is refused even when no energy is spent.
		p.do_yanjingshe(3);
		Assert.Equal(0, p.yanjingshe_time);
		p.plane_enegy = 0;
		p.plane_body.transform.localEulerAngles = new Vector3(70, 0, 0);
		p.do_yanjingshe(3);
		Assert.Equal(0, p.yanjingshe_time);
		Assert.Equal(0, p.plane_enegy);
	}
}
