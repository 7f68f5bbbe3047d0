    /*
     * Flies a player plane by setting its rigidbody velocity each frame from steering input,
     * boost, a timed yanjingshe state and hit shakes, and routes fire to its machine gun, sniper
     * and shotgun components. Update turns the plane, eases plane_addspeed and down_speed, tilts
     * plane_body and keeps an energy bar that locks out boost and yanjingshe when full; LateUpdate
     * then levels or spins the roll. Weapons and yanjingshe only act while plane_body's local x
     * angle is 80 or more.
     */
    using UnityEngine;

    [System.Serializable]
    public class plane_sys : MonoBehaviour {
        public float machinegun_damage;
        public float shootgun_damage;
        public float sniper_damage;
        public float plane_speed;
        public float plane_rot;
        public float max_upangle;
        public float plane_length;
        public float plane_height;
        public float plane_enegy_max;
        public float plane_enegy_speed;
        public float plane_enegy;
        public bool plane_out_enegy;
        public machinegun_sys machinegun_sys;
        public sniper_sys sniper_sys;
        public shootgun_sys shootgun_sys;
        public GameObject plane_body;
        public plane_info plane_info;
        public Vector2 move_dir;
        public Vector2 fly_dir;
        public bool crash;
        public float been_hit;
        public bool addspeed;
        public float addspeed_time;
        public float plane_addspeed;
        public float machinegun_firetime;
        public float yanjingshe_time;
        public float down_speed;
        public bool stop;
        public  void  Start (){
            // The bar drains at this rate per second, so a full bar empties in 5 seconds whatever
            // plane_enegy_max is.
            plane_enegy_speed = plane_enegy_max / 5;
            // Offline every weapon counts as owned and gets its damage truncated to int; online,
            // ownership comes from the NetworkView and damage is not set here.
            if (uLink.Network.peerType == uLink.NetworkPeerType.Disconnected) {
            if ( machinegun_sys ) {
                machinegun_sys.net_ismine =  true ;
                machinegun_sys.machinegun_damage = (int)machinegun_damage;
            }
            if ( sniper_sys ) {
                sniper_sys.net_ismine =  true ;
                sniper_sys.sniper_damage = (int)sniper_damage;
            }
            if ( shootgun_sys )        {
                shootgun_sys.net_ismine =  true;
                shootgun_sys.shootgun_damage = (int)shootgun_damage;
            }
        } else {
                if ( machinegun_sys ) {
                    machinegun_sys.net_ismine =  GetComponent<uLink.NetworkView>().isMine;
                }
                if ( sniper_sys ) {
                    sniper_sys.net_ismine = GetComponent<uLink.NetworkView>().isMine ; 
                }
                if ( shootgun_sys ) {
                    shootgun_sys.net_ismine =  GetComponent<uLink.NetworkView>().isMine;
                }
            }
        }

        public  void  Update (){
            if (crash == true) {
                // While crashed, input is ignored: the plane turns by fly_dir at a fixed rate of
                // 3, fly_dir.x grows by 0.3 per second and speed builds by 8 per second.
                transform.localEulerAngles = transform.localEulerAngles + (Vector3)fly_dir * Time.deltaTime * 3;
                fly_dir.x += Time.deltaTime * 0.3f;
                plane_addspeed += Time.deltaTime * 8;
                if(been_hit>0){
                    been_hit-=Time.deltaTime;
                    // A hit shakes the plane along its up axis and adds speed, twice as hard as in
                    // normal flight.
                    transform.Translate((transform.up * Random.Range(-15.1f,15.1f))*Time.deltaTime,Space.World);
                    plane_addspeed+=50*Time.deltaTime;
                }
            } else {
                // Vertical input becomes reversed pitch divided by 1.5 and horizontal input
                // becomes yaw, e.g. move_dir (0.6, 1.5) gives fly_dir (-1, 0.6).
                fly_dir.x = -move_dir.y / 1.5f;
                fly_dir.y = move_dir.x;
                // During yanjingshe, turning is scaled by 0.2/(time+0.2): 0.8 seconds left gives
                // 0.2, and full turning returns as the time runs out.
                if(yanjingshe_time>0)	fly_dir=fly_dir*0.2f/(yanjingshe_time+0.2f);
                transform.localEulerAngles = transform.localEulerAngles + (Vector3)fly_dir * Time.deltaTime * plane_rot;
                // Yaw also banks the plane. The step scales with the distance to 80 degrees, or to
                // 280 on the upper half, so depending on the sign of fly_dir.y the roll slows and
                // settles near one of those limits.
                if(fly_dir.y!=0)if(transform.localEulerAngles.z<180){
                    Vector3 roll_angles=transform.localEulerAngles;
                    roll_angles.z=roll_angles.z+-fly_dir.y*Time.deltaTime*5*(80-roll_angles.z);
                    transform.localEulerAngles=roll_angles;
                }else{
                    Vector3 roll_angles=transform.localEulerAngles;
                    roll_angles.z=roll_angles.z+-fly_dir.y*Time.deltaTime*5*(roll_angles.z-280);
                    transform.localEulerAngles=roll_angles;
                }
                // With max_upangle 60, an x of 75 is set back to 60 and an x of 285 to 300,
                // holding the nose within 60 degrees of level.
                if(transform.eulerAngles.x>=max_upangle)if(transform.eulerAngles.x<=90){
                    Vector3 pitch_angles=transform.eulerAngles;
                    pitch_angles.x=max_upangle;
                    transform.eulerAngles=pitch_angles;
                }
                if(transform.eulerAngles.x>=270)if(transform.eulerAngles.x<=360-max_upangle){
                    Vector3 pitch_angles=transform.eulerAngles;
                    pitch_angles.x=360-max_upangle;
                    transform.eulerAngles=pitch_angles;
                }
                if(been_hit>0){
                    been_hit-=Time.deltaTime;
                    transform.Translate((transform.up * Random.Range(-7.1f,7.1f))*Time.deltaTime,Space.World);
                    plane_addspeed+=25*Time.deltaTime;
                }
                
                
            }
            if (addspeed_time > 0)
                addspeed_time -= Time.deltaTime;
            else
                addspeed = false;
            // Boost needs no yanjingshe, energy below full and no lockout. plane_addspeed then
            // eases toward plane_speed plus a wobble of up to 15, and energy rises 1 per second;
            // otherwise boost eases back to 0.
            if (addspeed == true && yanjingshe_time<=0 && plane_enegy<plane_enegy_max && plane_out_enegy==false ) {
               	plane_addspeed=Mathf.Lerp(plane_addspeed, plane_speed+Mathf.Sin(Time.time*29)*15*Mathf.Cos(Time.time*8),Time.deltaTime*2);
                plane_enegy +=Time.deltaTime;
            } else
                plane_addspeed = Mathf.Lerp(plane_addspeed, 0, Time.deltaTime * 2);
            // plane_addspeed 10 gives volume 1.
            plane_body.audio.volume = plane_addspeed * 0.1f;
            if(yanjingshe_time>0){
                yanjingshe_time-=Time.deltaTime;
                // In yanjingshe, plane_body tilts down at 170 degrees per second while its x is 10
                // or more, and down_speed eases toward plane_speed.
                if(plane_body.transform.localEulerAngles.x>=10){
                   Vector3 body_angles=plane_body.transform.localEulerAngles;
                   body_angles.x=body_angles.x-Time.deltaTime*170;
                   plane_body.transform.localEulerAngles=body_angles;
                }
                down_speed=Mathf.Lerp(down_speed,plane_speed,Time.deltaTime*9);
            }else{
                // Afterwards plane_body tilts back at 150 per second and snaps to exactly 80, the
                // angle the weapon and yanjingshe checks wait for.
                if(plane_body.transform.localEulerAngles.x<80){
                    Vector3 body_angles=plane_body.transform.localEulerAngles;
                    body_angles.x=body_angles.x+Time.deltaTime*150;
                    plane_body.transform.localEulerAngles=body_angles;
                }else if(plane_body.transform.localEulerAngles.x!=80){
                    Vector3 body_angles=plane_body.transform.localEulerAngles;
                    body_angles.x=80;
                    plane_body.transform.localEulerAngles=body_angles;
                }
                down_speed=Mathf.Lerp(down_speed,0,Time.deltaTime*5);
            }
            if(plane_enegy>0){
                plane_enegy-=Time.deltaTime*plane_enegy_speed;
                // Once full, plane_out_enegy stays set until the bar drains to 0.
                if(plane_enegy>=plane_enegy_max&&plane_out_enegy==false){
                    plane_out_enegy=true;
                }
            }else{
                plane_out_enegy=false;
            }
            // down_speed trades forward speed for speed along up: plane_speed 20, no boost and
            // down_speed 20 give 20 - 30 = -10 forward and 50 up.
            plane_move(transform.forward * (plane_speed + plane_addspeed-down_speed*1.5f)+transform.up*down_speed*2.5f);		

            
            // The remaining time is handed to machinegun_sys and counted down only while
            // plane_body is at 80 or more.
            if(machinegun_firetime>0){
                if(plane_body.transform.localEulerAngles.x>=80&&machinegun_sys){
                machinegun_sys.fire_time=machinegun_firetime;
                    machinegun_firetime-=Time.deltaTime;
                }
            }
        }
        
        public virtual  void  plane_move ( Vector3 vector_in  ){
            rigidbody.velocity = vector_in;
            if (stop == true)
                rigidbody.velocity = Vector3.zero;
        }
        
        public virtual  void  do_yanjingshe ( float time_in  ){
            // Starting needs room for 1.5 more energy, a nonzero time, no lockout and plane_body
            // at 80 or more, and costs 1.5 energy. A time of 0 ends yanjingshe at once; any other
            // call is ignored.
            if(plane_enegy<=plane_enegy_max-1.5f&&time_in!=0&&plane_out_enegy==false){
            if(plane_body.transform.localEulerAngles.x>=80)
            {
                yanjingshe_time=time_in;
                    plane_enegy+=1.5f;
                    return;
            }
            }
            
            if(time_in==0)yanjingshe_time=time_in;
            
        }
        
        public virtual  void  do_addspeed ( float time_long  ){
            addspeed_time = time_long;
            addspeed = true;
        }
        
        public virtual  void  sniper_fire (){
            if ( sniper_sys ) {
                if(plane_body.transform.localEulerAngles.x>=80){
                    // A ready sniper sets plane_addspeed to -plane_speed, cancelling forward speed
                    // until it eases back.
                    if(sniper_sys.sniper_reload<=0)
                        plane_addspeed=-1*plane_speed;
                    sniper_sys.sniper_fire();
                    // Other peers replay the shot, but their copy of this plane has net_ismine
                    // false, so only the firing peer applies damage.
                    if(uLink.Network.peerType!=uLink.NetworkPeerType.Disconnected)GetComponent<uLink.NetworkView>().RPC("sniper_rpc",uLink.RPCMode.Others);
                }
            }
        }
        
        [RPC]
        public virtual  void  sniper_rpc (){
            sniper_sys.sniper_fire();
        }
        
        public virtual  void  shootgun_fire (){
            if ( shootgun_sys ) {
                if(plane_body.transform.localEulerAngles.x>=80){
                    // -1.5 times plane_speed briefly sends the plane backward at half plane_speed.
                    if(shootgun_sys.shootgun_reload<=0)
                        plane_addspeed=-1.5f*plane_speed;
                    shootgun_sys.shootgun_fire();
                    if(uLink.Network.peerType!=uLink.NetworkPeerType.Disconnected)GetComponent<uLink.NetworkView>().RPC("shootgun_RPC",uLink.RPCMode.Others);
                }
            }
        }

        [RPC]
        public  void  shootgun_RPC (){
            shootgun_sys.shootgun_fire();
        }

        public virtual  void  LateUpdate (){
            Vector3 roll_angles=transform.localEulerAngles;
            // Uncrashed, roll eases to level at 0 or 360, whichever side it is on; a crashed plane
            // spins at 250 degrees per second.
            if(crash==false)
                if(transform.localEulerAngles.z<180){
                roll_angles.z=Mathf.Lerp(roll_angles.z,0,Time.deltaTime*2);
            }else{
                roll_angles.z=Mathf.Lerp(roll_angles.z,360,Time.deltaTime*2);
            }else{
                roll_angles.z=roll_angles.z+Time.deltaTime*250;
            }
            transform.localEulerAngles=roll_angles;
        }
}
