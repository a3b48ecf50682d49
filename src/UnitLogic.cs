/*
 * Runs one battle unit, whether the player, a ground AI, a plane or a boss part, from setup to
 * death. Start sets up physics, turrets, materials, trails and nav helpers, registers with
 * MainGameManager, then waits out the preparing phase before it sets HP from buffs and raises
 * prepared. Until then Update returns at once. After that Update runs one of three paths: player
 * movement from TouchPanel, plane passes driven by curPlaneRange, or ground units that follow a
 * separate NavMeshAgent object used as a moving waypoint. Damage comes in through UnderAttack,
 * which scales it, fires onHpChange, and on death hands the body to GoToFlame or GoToExplo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

//General Behavoir of a BattleUnit
public class UnitLogic : MonoBehaviour, IPointerClickHandler {

	/// <summary>
	/// Raised through OnHpChange; UnderAttack passes a negative change and the HP values from
	/// before the hit is applied.
	/// </summary>
	public delegate void HpChange(float oldHp, float newHp, float totalHp, float changeHp, float textScale);

	/// <summary>
	/// Assigned in Start by each unit with controlByPlayer, so the last such unit to start is kept.
	/// </summary>
	public static UnitLogic mainChacter;//主角色

	//Pre init
	private	bool prepared = false;

	public string	unitType;//单位类型
	public float 	turnSpeed;//转身速度
	public float 	moveSpeed;//移动速度
	public float 	defaultHp;//默认的生命值
	public float	armor;//抗性
	/// <summary>
	/// Start squares this for rigidbody mass; it also sets the nav agent radius, the arrival
	/// thresholds and the crater size.
	/// </summary>
	public float	mySize = 1f;//大小
	public float	myHeight;//高度
	/// <summary>
	/// Rate per second at which curMoveAcc climbs from 0 to 1 in MoveToward; at 1 it reaches full
	/// speed in one second.
	/// </summary>
	public float	moveAccPow = 1;//加速度
	/// <summary>
	/// Rate per second at which curTurnAcc rises and falls during PlaneRecover.
	/// </summary>
	public float	turnAccPow = 2;//角加速度
	/// <summary>
	/// UnderAttack reads this with ContainsKey, so it must be set (IntiData's "propAddDic") before
	/// the unit takes damage.
	/// </summary>
	public Dictionary<string, float> myAddProp;//额外属性

	//Turrets Inti
	public bool	staticTurret;//炮塔是否能独立移动
	/// <summary>
	/// IntiTurrets derives minRange, maxRange and targetType from these entries.
	/// </summary>
	public TurretData[] turretDatas;//炮塔
	/// <summary>
	/// Turret-part units fill the first slot whose data is null, in array order, in IntiData.
	/// </summary>
	public BossTurretData[] bossTurretPos;//炮塔位置
	public BossAssemblyPart bossPart;//组件类型
	/// <summary>
	/// Set by a chassis in IntiData, so the chassis must run IntiData before its turret parts do.
	/// </summary>
	public static UnitLogic curBoss;//当前组装boss
	/// <summary>
	/// For a chassis, UnderAttack adds damage here and leaves hp unchanged.
	/// </summary>
	public float bossDamage;//组件受到的总伤害

	//Own component
	public Transform	myTF;//游戏物体的Transform
	public Rigidbody	myRB;//刚体
	public bool		playerSide;//是否玩家方
	public UnitStat		stat = UnitStat.OK;//状态
	public UnitLogic	myTarget;//目标
	/// <summary>
	/// If empty at Start, SetUpAimPoint adds one; GetNearestPoint picks the closest entry.
	/// </summary>
	public List<Transform> aimPoints = new List<Transform>();//瞄准目标的点
	/// <summary>
	/// Materials of all non-trail renderers; SetColor tints them and GoToExplo hands them to
	/// UnitDeath.
	/// </summary>
	private List<Material> mats = new List<Material>();
	private List<Renderer> rnds = new List<Renderer>();
	/// <summary>
	/// Filled once, on the first SetMaskColor call.
	/// </summary>
	private List<Material> colorMaskMats;
	public Animator	myAnim;//动画控制
	private Color	maskColor;//单位的阵营颜色
	/// <summary>
	/// SetColor lowers this by 4 per second, so a value of 1 fades out in 0.25 s.
	/// </summary>
	private float	flashColor;//单位的受击红光
	/// <summary>
	/// Lets SetColor skip rewriting material colors on frames where the flash value has not
	/// changed.
	/// </summary>
	private float	lastFlashColor;//上次更新时的flahcolor
	public UnitType myType;//单位类型 机械，碳基
	/// <summary>
	/// Each listed layer gets weight 1 - curMoveAcc, so vertical aiming fades out as the unit
	/// speeds up.
	/// </summary>
	public int[]	verticalAimLayer;//垂直瞄准目标动画
	public TargetType targetType;
	/// <summary>
	/// Smallest turret range, set in IntiTurrets; plane and nav distances are measured in multiples
	/// of it.
	/// </summary>
	public float minRange;//最小攻击范围
	public float maxRange = 0;//最大攻击范围
	public float maxHp;//最大生命值
	public float hp;//生命值
	public List<Transform> TrailTF = new List<Transform>();//履带
	public string	trailPrefab;//履带尾迹类型

	//Plane
	public bool	isBomber;//轰炸机
	/// <summary>
	/// Planes spawn at this height, and PlaneHeightTo scales the dive curve by twice this value.
	/// </summary>
	public float attackLandHeight = 10;//低于这个高度视为轰炸目标
	/// <summary>
	/// Set in GoToFlame; once a burning wreck drifts more than 3 units from here, Update calls
	/// GoToExplo.
	/// </summary>
	public Vector3 deathPosition;//死亡时的位置
	public bool	isPlane;//飞机
	/// <summary>
	/// One unit is used up per PlaneReset; at 0 the plane is destroyed.
	/// </summary>
	public int planeAmmoCount;//飞机挂弹量

	/// <summary>
	/// These three values and recoverRange are compared against curPlaneRange, which is in minRange
	/// units.
	/// </summary>
	public float shootGroundTargetRange = 1;//设定单位面对对地目标可射击距离的倍率
	public float blindShootRange = 0.5f;//设定单位对地盲射距离的倍率，最小射程的0.5倍
	public float resetRange = -1.5f;//设定从地面目标改为找空中目标的距离
	public bool	dogFightMode;//缠斗开关

	/// <summary>
	/// Infinity means no attack pass is chosen yet. Otherwise it holds the remaining horizontal
	/// distance to the ground target in minRange units, and it goes negative after passing over it.
	/// </summary>
	private float	curPlaneRange = float.PositiveInfinity;//飞机的初始化标志位
	/// <summary>
	/// Vector3.zero means no ground target; Update and PlaneReset rely on this.
	/// </summary>
	private Vector3 groundTargetPos;//轰炸目标
	private Vector3 groundTargetDir;//轰炸目标

	public Transform planeTF;
	public AnimationCurve groundTargetCurve;//轰炸攻击的高度曲线
	public float recoverRange;//设定飞机恢复角度的范围
	private int recoverDir;//0=未初始化 -1=转过360回到正面 1=转过360回到正面
	/// <summary>
	/// Yaw degrees turned so far in the current PlaneRecover; past 120, turn acceleration winds
	/// down.
	/// </summary>
	private float recoverAngle;

	private bool dogFightAvoiding;//缠斗逃离模式开关
	public static float dogFightAvoidingTime = 3f;//缠斗逃离时间
	/// <summary>
	/// Counts up while avoiding; PlaneReset runs once it reaches dogFightAvoidingTime.
	/// </summary>
	private float curDogFightAvoidingTime;//当前缠斗逃离时间
	/// <summary>
	/// Both dogfight limits are multiples of minRange, as in the Update example.
	/// </summary>
	public static float dogFightMinRange = 0.7f;//最小缠斗距离
	public static float dogFightMaxRange = 1.7f;//最大缠斗距离
	public static float dogFightHeight = 10;//缠斗高度

	public UnitBattleBuff myBuff;

	//Player control
	public bool		controlByPlayer;//是否玩家控制
	public bool		isSlave;//是否副体
	public UnitLogic	master;//主体
	public List<UnitLogic> slaves = new List<UnitLogic>();//副体
	public Transform	GroupPosTF;//组合时的位置参考

	/// <summary>
	/// The agent sits on its own instantiated object; the unit steers toward that object's
	/// transform and is not moved by the agent.
	/// </summary>
	public NavMeshAgent		myNavAgent;//寻路目标 已开启Obstacle
	public NavMeshObstacle	myNavObs;
	public Transform		myNavAgentTF;
	/// <summary>
	/// Grows only while the waypoint is within minRange of the target; after 1 s NavAgentControl
	/// turns the agent into an obstacle.
	/// </summary>
	public float			navStuckTime;//因接近目标而无法寻路的时间

	public UnitStrategyHook		myHook;//铁钩

	/// <summary>
	/// Filled from IntiData's "rawHp"; dpsForMetor from "rawDps".
	/// </summary>
	public float hpForMetor;//金属探测器测出的前列血量
	public float dpsForMetor;
	public static UnitLogic friendUnit;

	public HpChange onHpChange;

	public string debug;

	/// <summary>
	/// Start runs as a coroutine so it can yield during MainGameManager's preparing phase.
	/// </summary>
	IEnumerator Start ()
	{
		if(myTF == null) { myTF = transform; }

		if(myRB == null) { myRB = rigidbody; }
		// Mass grows with area: mySize 2 gives mass 4.
		myRB.mass = mySize * mySize;

		SetUpAimPoint();
		// The center of mass height is read first to default myHeight, then flattened to local y
		// 0; reversing these steps would give myHeight 0.
		Vector3 com = myRB.centerOfMass;
		if(myHeight == 0) { myHeight = com.y * 2; }
		com.y = 0;
		myRB.centerOfMass =com;
		// Must run before anything that reads minRange or maxRange.
		IntiTurrets();
		GetMats();
		IntiPlanebehavior();
		// Trails stay hidden during setup and are shown only after prepared is set at the end.
		SetTrailDisplay(false);
		InitTrail();

		//找AnimController
		if(myAnim == null){
			myAnim = GetComponent<Animator>();
		}

		// Planes and boss turret parts are not registered with MainGameManager here.
		if(!isPlane && bossPart != BossAssemblyPart.Turret) {
			MainGameManager.RegisterUnit(this);
		}

		// Stays kinematic for all units except a boss head, so movement is done through the
		// transform.
		myRB.isKinematic = true;
		while(MainGameManager.singleTon.preparingPhase) {
			yield return null;
		}
		CreatLifeBar();
		if(bossPart == BossAssemblyPart.Head){ myRB.isKinematic = false; }
		// Head and chassis are detached from their parent once preparation ends.
		if(bossPart == BossAssemblyPart.Head | bossPart == BossAssemblyPart.Chassic){ myTF.parent = null; }

		if(controlByPlayer){
			mainChacter = this;
			myRB.interpolation = RigidbodyInterpolation.Interpolate;
			StartCoroutine(PlayerFindTarget());
			// The player keeps ActModule's buff object when one exists; every other case gets a
			// fresh buff.
			if(ActModule.singleTon != null) {
				myBuff = ActModule.singleTon.mainChacterBuff;
			}else{
				myBuff = new UnitBattleBuff();
			}
		}else{
			IntiNavAgent();
			StartCoroutine(ChangeTarget());
			myBuff = new UnitBattleBuff();
		}
		// HP depends on myBuff, so this must follow the branches above. Example: defaultHp 100
		// with an HP buff of 1.2 gives 120.
		maxHp = defaultHp * myBuff.GetBuff("HP");
		hp = maxHp;
		prepared = true;
		SetTrailDisplay(true);
	}

	void Update ()
	{
		if(!prepared) { return; }//Waiting for Init

		if(stat == UnitStat.OK)
		{
			TurretCooling();//炮塔冷却
			SetColor();//着色
			Repair();

			// Used as a speed factor for movement and the animator; stays 1 unless a facing or
			// dive step lowers it.
			float curMaxTurnSpeed = 1;
			//确定单位的新目标
			if(controlByPlayer) {
				if(myTarget == null) {
					myTarget = MainGameManager.FindAEnemy(this);
				}
				//角色移动
				if(TouchPanel.controlDir != Vector2.zero){
					Vector3 dir = new Vector3(TouchPanel.controlDir.x, 0, TouchPanel.controlDir.y);
					// A negative result means the unit reverses along its forward axis.
					float moveType = PlayerFaceTo(dir);
					Vector3 target = myTF.position + myTF.forward * Time.deltaTime * moveSpeed * moveType * myBuff.GetBuff("MOVE");
					// Keeps the player inside the rectangle between ActModule's leftDown and
					// rightUp corners.
					if(ActModule.singleTon != null) {
						target.x = Mathf.Clamp(target.x, ActModule.singleTon.leftDown.position.x, ActModule.singleTon.rightUp.position.x);
						target.z = Mathf.Clamp(target.z, ActModule.singleTon.leftDown.position.z, ActModule.singleTon.rightUp.position.z);
					}
					myTF.position = target;
				}

				if(myTarget != null){
					Vector3 relativeLocation = myTF.position - myTarget.myTF.position;
					relativeLocation.y = 0;
					// Within minRange the turrets fire. Within 1.25 x maxRange they only lock,
					// passing enterRange false. Example with maxRange 20: a target at 24 is
					// locked, one at 26 is ignored.
					if(relativeLocation.magnitude < minRange){
						TurretLockAndFire(myTarget, true);
					}else if(relativeLocation.magnitude < maxRange * 1.25f) {
						TurretLockAndFire(myTarget, false);
					}
				}
			}else{
				if (isPlane)
				{
					// The dogfight branch never changes curPlaneRange, so this setup runs again
					// every frame while dogfighting.
					if(curPlaneRange == float.PositiveInfinity)//设定位置
					{
						if(myTarget == null) {
							myTarget = MainGameManager.FindAEnemy(this);
						}
						if(myTarget != null){
						if(myTarget.isPlane) {
							dogFightMode = true;
							Vector3 targetPos = myTarget.myTF.position;
							targetPos.y = myTF.position.y;

							targetPos = planeTF.position;
							targetPos.y = dogFightHeight;
							planeTF.position = targetPos;
						}else{
							dogFightMode = false;
							// Ground pass: heading is fixed horizontally toward the target's
							// nearest point. Example: 50 units away with minRange 10 gives
							// curPlaneRange 5.
							groundTargetPos = myTarget.GetNearestPoint(this);
							Vector3 targetPos = groundTargetPos;
							targetPos.y = myTF.position.y;
							groundTargetDir = (targetPos - myTF.position).normalized;
							myTF.forward = targetPos - myTF.position;
							curPlaneRange =  (targetPos - myTF.position).magnitude / minRange;
						}
						}
					}
					if(dogFightMode) {
						if(!dogFightAvoiding) {//缠斗阶段
							if(myTarget != null) {
								// Example with minRange 10: closer than 7 starts avoiding, between
								// 7 and 17 fires, farther only chases.
								float targetRange = (myTF.position - myTarget.myTF.position).magnitude / minRange;

								if(targetRange < dogFightMinRange) {//开始躲避
									dogFightAvoiding = true;
								}else if(targetRange < dogFightMaxRange) {//射击
									TurretLockAndFire(myTarget, true);
								}
								curMaxTurnSpeed = FaceToward(myTarget.myTF.position);
								MoveToward(myTarget.myTF.position, curMaxTurnSpeed);//调整方向
							}else{
								// With no target left, the plane goes straight into avoidance and
								// keeps flying forward.
								dogFightAvoiding = true;
								MoveToward(myTF.position + myTF.forward, 1);
							}
						}else{//开溜
							// Avoidance turns away until dogFightAvoidingTime has passed, then
							// ends the pass with PlaneReset.
							curDogFightAvoidingTime += Time.deltaTime;
							if(curDogFightAvoidingTime < dogFightAvoidingTime) {
								PlaneRecover();
							}else{
								PlaneReset();
							}
							MoveToward(myTF.position + myTF.forward, 1);
						}
					}else{
						if(groundTargetPos != Vector3.zero){
							curMaxTurnSpeed = PlaneHeightTo(groundTargetPos);
						}
						// Distance flown this frame, converted to minRange units, counts down the
						// pass.
						curPlaneRange -= MoveForward(curMaxTurnSpeed).magnitude / minRange;

						// Checked from the lowest band up, so only one action runs per frame. In
						// the blind-fire band the aim point slides past the target along the pass:
						// at 0.3 it lies (0.5 - 0.3) x 2.5 = 0.5 minRange beyond groundTargetPos.
						if((curPlaneRange) < resetRange) {
							PlaneReset();
						}else if(curPlaneRange < recoverRange){
							PlaneRecover();
						}else if(curPlaneRange < blindShootRange) {
							float facToLockedArea = (blindShootRange - curPlaneRange) * minRange * 2.5f;
							Vector3 Target = groundTargetPos + groundTargetDir * facToLockedArea;
							TurretLockAndFire(Target, true);
						}else if(curPlaneRange < shootGroundTargetRange) {
							TurretLockAndFire(groundTargetPos, true);
						}
					}
				}else{
				if(myTarget == null) {
					myTarget = MainGameManager.FindAEnemy(this);
				}
				if(myTarget != null){
					Vector3 targetNearestPoint = myTarget.GetNearestPoint(this);
					Vector3 careBuilding = myTF.position - targetNearestPoint;
					careBuilding.y = 0;

					bool closeToTarget = false;
					// The empty branch keeps closeToTarget false, so a forced hook always
					// overrides the close-range check.
					if(myHook != null && myHook.forceHook) {

					}else if(careBuilding.magnitude < minRange * 0.7f && Vector3.Angle(myTF.forward, targetNearestPoint - myTF.position) < 90) {
						closeToTarget = true;
					}

					// Follows the hook head unless close; when close, the waypoint heads to the
					// target itself.
					if(myHook != null && !closeToTarget) {
						NavAgentControl(myHook.myHeadTF.position, false);
					}else{
						NavAgentControl(myTarget.GetNearestPoint(this), true);
					}

					Vector3 dirToHookPoint = myTF.position - myNavAgentTF.position;
					dirToHookPoint.y = 0;

					// The unit stops and fires when it has caught its waypoint (within half its
					// size) and the target is within minRange.
					bool findGreatPoint = dirToHookPoint.magnitude < mySize / 2 && careBuilding.magnitude < minRange;
					if(findGreatPoint){
						MoveDown();
					}else{
						curMaxTurnSpeed = FaceToward(myNavAgentTF.position);
						if(curMaxTurnSpeed > 0) {
							MoveToward(myNavAgentTF.position, curMaxTurnSpeed);
						}
					}

					// The firing range is measured to the target's transform, not to the nearest
					// aim point used for movement.
					careBuilding = myTF.position - myTarget.myTF.position;
					careBuilding.y = 0;
					// && binds tighter than ||, so findGreatPoint fires even for units with
					// staticTurret.
					if(!staticTurret && careBuilding.magnitude <= maxRange || findGreatPoint) {
						TurretLockAndFire(myTarget, true);
					}else if(!staticTurret){
						TurretLockAndFire(myTarget, false);
					}
				}else{
					MoveDown();
				}
				}
			}
			myAnim.SetFloat("MoveFactor", curMoveAcc);
			if(verticalAimLayer.Length > 0) {
				foreach(int layer in verticalAimLayer) {
					myAnim.SetLayerWeight(layer, 1-curMoveAcc);
				}
			}
		}else if(stat == UnitStat.Dead && Vector3.Distance(myTF.position, deathPosition) > 3){//坠落
			GoToExplo();
		}
	}

	/// <summary>
	/// Also destroys the nav helper object, which does not belong to this unit's hierarchy.
	/// </summary>
	private void UnRegister()
	{
		MainGameManager.UnRegisterUnit(this);
		if(myNavAgentTF != null) {
			Destroy(myNavAgentTF.gameObject);
		}
	}

	/// <summary>
	/// Values are unboxed directly, so numeric keys must hold float and teamSize must hold int. HP
	/// and damage are split across the team: hp 300 with teamSize 3 gives 100.
	/// </summary>
	public void IntiData(Hashtable data)
	{
		if(data.ContainsKey("hp")) {
			defaultHp = (float)data["hp"];
			if(data.ContainsKey("teamSize")) {
				defaultHp /= ((int)data["teamSize"]);
			}
		}
		if(data.ContainsKey("armor")) {
			armor = (float)data["armor"];
		}
		if(data.ContainsKey("speed")) {
			moveSpeed = (float)data["speed"];
		}
		if(data.ContainsKey("crspeed")) {
			turnSpeed = (float)data["crspeed"];
		}
		if(data.ContainsKey("isFriend")) {
			friendUnit = this;
		}
		// Reset so dpsForMetor stays 0 unless "rawDps" is present.
		dpsForMetor = 0;
		for(int i = 0; i < turretDatas.Length; i++)
		{
			if(data.ContainsKey("damage")) {
				turretDatas[i].damage = (float)data["damage"];
				if(data.ContainsKey("teamSize")) {
					turretDatas[i].damage /= ((int)data["teamSize"]);
				}
			}
			if(data.ContainsKey("prc")) {
				turretDatas[i].armorPrc = (float)data["prc"];
			}
			if(data.ContainsKey("firerate")) {
				turretDatas[i].fireRate = (float)data["firerate"];
			}
			if(data.ContainsKey("rotate")) {
				turretDatas[i].turnSpeed = (float)data["rotate"];
			}
			if(data.ContainsKey("range")) {
				turretDatas[i].range = (float)data["range"];
			}
			if(data.ContainsKey("acc")) {
				turretDatas[i].hitRate = (float)data["acc"];
			}
			// One "aoe" value sets the blast radius of every fire entry of every turret.
			if(data.ContainsKey("aoe")) {
				for(int j = 0; j < turretDatas[i].fireDatas.Length; j++)
				{
					turretDatas[i].fireDatas[j].damageRadius = (float)data["aoe"];
				}
			}
		}
		if(data.ContainsKey("rawDps")) {
			dpsForMetor = (float)data["rawDps"];
		}
		if(data.ContainsKey("rawHp")){
			hpForMetor = (float)data["rawHp"];
		}
		if(data.ContainsKey("propAddDic")) {
			myAddProp = data["propAddDic"] as Dictionary<string, float>;
		}
		if(data.ContainsKey("type")) {
			unitType = (string)data["type"];
		}
		if(data.ContainsKey("color")) {
			SetMaskColor((Color)data["color"]);
		}
		// A turret part takes the first free slot of curBoss, is parented at its position and
		// given zero move speed. With no free slot it stays unparented but is still made immobile.
		if(bossPart == BossAssemblyPart.Chassic) {
			curBoss = this;
		}else if(bossPart == BossAssemblyPart.Turret){
			if(curBoss != null) {
				foreach(var tur in curBoss.bossTurretPos) {
					if(tur.data == null){
						// IntiData can run before Start, so myTF may not be set yet.
						if(myTF == null) { myTF = transform; }
						myTF.parent = tur.pos;
						myTF.localPosition = Vector3.zero;
						tur.data = this;
						break;
					}
				}
			}
			moveSpeed = 0;
		}
	}

	/// <summary>
	/// Materials using the "Tank/Mask" shader are collected on the first call only; later calls
	/// just recolor them. maskColor is also the base color SetColor lerps from.
	/// </summary>
	public void SetMaskColor(Color col){

		maskColor = col;
		if(colorMaskMats == null) {
			colorMaskMats = new List<Material>();
			Renderer[] rnds = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer rnd in rnds) {
				foreach(Material m in rnd.materials) {
					if(m.shader == Shader.Find("Tank/Mask")){
						colorMaskMats.Add(m);
					}
				}
			}
		}
		foreach(Material mat in colorMaskMats) {
			mat.color = col;
		}
	}

	/// <summary>
	/// The agent is 20% faster than the unit and has near-instant acceleration. Its obstacle radius
	/// is 0.6 of the unit size. The strategy hook is created here too, so planes never get one.
	/// </summary>
	private void IntiNavAgent()
	{
		if(isPlane) {
			return;
		}
		GameObject forNav = Resources.Load("Main/EmptyNav") as GameObject;
		forNav = Instantiate(forNav) as GameObject;
		myNavAgent = forNav.GetComponent<NavMeshAgent>();
		myNavObs = forNav.GetComponent<NavMeshObstacle>();
		myNavAgent.radius = mySize;
		myNavObs.radius = mySize * 0.6f;
		myNavAgent.speed = moveSpeed * 1.2f;
		myNavAgent.acceleration = 9999;
		myNavAgentTF = myNavAgent.transform;
		myNavAgentTF.position = myTF.position;
		myHook = MainGameManager.singleTon.CreatStrategyHook(this);
	}

	/// <summary>
	/// With no turrets, minRange stays 9999, maxRange 0 and targetType None. Otherwise the unit's
	/// target type is the union of its turrets' types.
	/// </summary>
	private void IntiTurrets()
	{
		bool groundEnable = false;
		bool airEnable = false;
		minRange = 9999;
		maxRange = 0;
		foreach(TurretData tur in turretDatas) {
			if(tur.range < minRange) {
				minRange = tur.range;
			}
			if(tur.range > maxRange) {
				maxRange = tur.range;
			}
			tur.Inti(this);
			if(tur.targetType == TargetType.GroundAndAir) {
				groundEnable = true;
				airEnable = true;
			}else if(tur.targetType == TargetType.AirOnly) {
				airEnable = true;
			}else if(tur.targetType == TargetType.GroundOnly) {
				groundEnable = true;
			}
		}
		if(groundEnable && airEnable) {
			targetType = TargetType.GroundAndAir;
		}else if(groundEnable) {
			targetType = TargetType.GroundOnly;
		}else if(airEnable) {
			targetType = TargetType.AirOnly;
		}else{
			targetType = TargetType.None;
		}
	}

	/// <summary>
	/// Renderers under any trail transform, as judged by MeowTool.IsChild, are left out so hit
	/// flashes and death effects skip the trails.
	/// </summary>
	private void GetMats()
	{
		mats.Clear();
		rnds.Clear();
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers){
			Transform judge = r.transform;
			bool isTrail = false;
			foreach(Transform tf in TrailTF){
				if(MeowTool.IsChild(tf, judge)){
					isTrail = true;
					break;
				}
			}
			if(isTrail){ continue; }
			this.rnds.Add(r);
			foreach(Material m in r.materials){
				mats.Add(m);
			}
		}
	}

	private void SetTrailDisplay(bool bol)
	{
		foreach(Transform tf in TrailTF){
			tf.gameObject.SetActive(bol);
		}
	}

	/// <summary>
	/// One trail object is placed at each trail transform with zeroed local position and rotation.
	/// </summary>
	private void InitTrail()
	{
		if(trailPrefab != string.Empty)
		{
			foreach(Transform tf in TrailTF){
				GameObject trail = Resources.Load("Main/Trail/DefaultTrail") as GameObject;
				trail = Instantiate(trail) as GameObject;
				trail.transform.parent = tf;
				trail.transform.localPosition = Vector3.zero;
				trail.transform.localEulerAngles = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Planes ignore gravity and start at attackLandHeight.
	/// </summary>
	private void IntiPlanebehavior()
	{
		if(!isPlane){ return; }//非飞机单位 return
		myRB.useGravity = false;
		myTF.position = new Vector3(myTF.position.x, attackLandHeight, myTF.position.z);
	}

	/// <summary>
	/// Manages the waypoint agent. If the unit is already nearer the destination than the waypoint,
	/// the waypoint snaps back to the unit and stops moving. If the waypoint is more than two unit
	/// sizes ahead, it waits. Otherwise it moves freely.
	/// </summary>
	private void NavAgentControl(Vector3 pos, bool isTarget)
	{
		pos.y = myNavAgentTF.position.y;

		Vector3 lastMove = myNavAgentTF.position - myTF.position;
		Vector3 judgement = myNavAgentTF.position - pos;
		Vector3 careMySelf = myTF.position - pos;
		lastMove.y = 0;
		judgement.y = 0;

		if(careMySelf.magnitude < judgement.magnitude)
		{
			myNavAgentTF.position = new Vector3(myTF.position.x, myNavAgentTF.position.y, myTF.position.z);
			myNavAgent.updatePosition = false;
		}else if(lastMove.magnitude > mySize * 2) {
			myNavAgent.updatePosition = false;
		}else{
			myNavAgent.updatePosition = true;
		}

		// Example with minRange 10: a waypoint 7 from the target (ratio 0.7), or within 10 for
		// over a second, switches the agent off and the obstacle on.
		if(isTarget) {
			myNavAgent.stoppingDistance = minRange * 0.8f;
			float distance = judgement.magnitude / minRange;
			if(distance > 1) {
				navStuckTime = 0;
			}else{
				navStuckTime += Time.deltaTime;
			}
			if(distance < 0.8f || navStuckTime > 1){
				myNavAgent.enabled = false;
				myNavObs.enabled = true;
			}else{
				myNavAgent.enabled = true;
				myNavObs.enabled = false;
				myNavAgent.destination = pos;
			}
		}else{
			myNavAgent.stoppingDistance = 0;
			myNavAgent.enabled = true;
			myNavObs.enabled = false;
				myNavAgent.destination = pos;
		}
	}

	private float curMoveAcc = 0;
	private float curTurnAcc = 0;
	private bool MoveToward(Vector3 pos){
		return MoveToward(pos, 1);
	}
	/// <summary>
	/// Moves along the current forward, not straight at pos. It returns true once the remaining
	/// distance fits in this frame's step. The step uses the previous curMoveAcc, so starting from
	/// 0 the first frame does not move.
	/// </summary>
	private bool MoveToward(Vector3 pos, float moveFactor){//面朝正确方向并且移动了，确定走到了目的地
		pos.y = myTF.position.y;
		//Move
		float distance = Vector3.Distance(pos, myTF.position);
		if(distance <= moveSpeed * Time.deltaTime * curMoveAcc)
		{
			myTF.position = myTF.position + myTF.forward * distance;
			return true;
		}else{
			myTF.position = myTF.position + myTF.forward * moveSpeed * Time.deltaTime * curMoveAcc * moveFactor;
			curMoveAcc = Mathf.Min(1, curMoveAcc + Time.deltaTime * moveAccPow);
		}
		return false;
	}

	/// <summary>
	/// Constant-speed move with no acceleration ramp; the returned displacement feeds the
	/// curPlaneRange countdown.
	/// </summary>
	private Vector3 MoveForward(float moveFactor){
		Vector3 dis = myTF.forward * moveSpeed * Time.deltaTime * moveFactor;
		myTF.position = myTF.position + dis;
		return dis;
	}

	/// <summary>
	/// Zeroing acceleration stops the unit at once, and MoveToward must ramp up again.
	/// </summary>
	private void MoveDown()
	{
		curMoveAcc = 0;
	}

	/// <summary>
	/// Returns 1 when already aligned or when the turn finishes this frame. Otherwise it turns by
	/// the frame's maximum and returns that step over the remaining angle, floored at 0.5. Example:
	/// 3 degrees of 30 gives 0.1, raised to 0.5.
	/// </summary>
	private float FaceToward(Vector3 pos){
		pos.y = myTF.position.y;
		if((pos - myTF.position).magnitude < 0.01f){
			return 1;
		}
		float rotToTar = MeowTool.GetRotationForTransformForward(myTF, pos).y;
		float maxRot = turnSpeed * Time.deltaTime * myBuff.GetBuff("TURN");
		if(Mathf.Abs(rotToTar) <= maxRot)//转身结束
		{
			Vector3 rota = myTF.localEulerAngles;
			rota.y += rotToTar;
			myTF.localEulerAngles = rota;
			return 1;
		}

		Vector3 last = myTF.localEulerAngles;
		if(rotToTar > 0) {
			last.y += maxRot;
		}else{
			last.y -= maxRot;
		}
		myTF.localEulerAngles = last;
		return Mathf.Max(0.5f, maxRot / Mathf.Abs(rotToTar));
	}

	/// <summary>
	/// Turns toward whichever of forward or backward is nearer, so targets more than 90 degrees off
	/// are reached by reversing. Speed fades linearly to 0 at 45 degrees off: 15 degrees gives
	/// 0.67, negated when reversing.
	/// </summary>
	private float PlayerFaceTo(Vector3 dir)
	{
		float moveType = 1;
		float angleForDir = Vector3.Angle(myTF.forward, dir);
		float face = 1;
		if(angleForDir > 90){
			angleForDir = 180 - angleForDir;
			face = -1;
		}else{
			face = 1;
		}
		if(angleForDir <= turnSpeed * Time.deltaTime * myBuff.GetBuff("TURN"))//转身结束
		{
			myTF.forward = dir * face;
			return 1 * face;
		}

		Vector3 localDir = myTF.InverseTransformDirection(dir);
		Vector3 last = myTF.localEulerAngles;
		if(localDir.x > 0) {
			last.y += turnSpeed * Time.deltaTime * face * myBuff.GetBuff("TURN");
		}else{
			last.y -= turnSpeed * Time.deltaTime * face * myBuff.GetBuff("TURN");
		}
		myTF.localEulerAngles = last;
		moveType = Mathf.Max(0, 1f  - angleForDir / 45) * face;
		return moveType;
	}

	/// <summary>
	/// Samples the dive curve at the current range and 0.01 ahead to get its slope, sets the
	/// model's height and pitch from it, and returns the slope angle's cosine. Level flight returns
	/// 1; steep segments shorten forward movement.
	/// </summary>
	private float PlaneHeightTo(Vector3 pos)
	{
		float faceHeight = groundTargetCurve.Evaluate(curPlaneRange);
		float nextheight = groundTargetCurve.Evaluate(curPlaneRange - 0.01f);
		planeTF.position = new Vector3(planeTF.position.x, attackLandHeight * faceHeight * 2, planeTF.position.z);
		float tanA = Mathf.Atan2((nextheight - faceHeight) * attackLandHeight, 0.01f * minRange);
		Vector3 curRota = planeTF.localEulerAngles;
		curRota.x = tanA * 360 / Mathf.PI;
		planeTF.localEulerAngles = -curRota;
		return Mathf.Cos(tanA);
	}

	/// <summary>
	/// Clears every piece of pass state so the next Update picks a new target and a new pass.
	/// </summary>
	private void PlaneReset()
	{
		planeAmmoCount--;
		if(planeAmmoCount <= 0) {
			Destroy(gameObject);
		}else{
			curPlaneRange = float.PositiveInfinity;
			myTarget = null;
			groundTargetPos = Vector3.zero;
			planeTF.localEulerAngles = Vector3.zero;
			curTurnAcc = 0;
			recoverDir = 0;
			recoverAngle = 0;
			dogFightAvoiding = false;
			curDogFightAvoidingTime = 0;
		}
	}

	/// <summary>
	/// The turn side is chosen once per pass. Dogfights always use -1; otherwise the plane turns
	/// away from the side where MainGameManager's hot point lies. Banking is up to 45 degrees,
	/// scaled by turn acceleration.
	/// </summary>
	private void PlaneRecover()
	{
		if(recoverDir == 0)//未指定偏转方向
		{
			if(dogFightMode) {
				recoverDir = -1;
			}else{
				Vector3 priorityControllArea = MainGameManager.singleTon.FindHotPoint(this);
				priorityControllArea = myTF.InverseTransformPoint(priorityControllArea);
				if(priorityControllArea.x > 0) {
					recoverDir = -1;
				}else{
					recoverDir = 1;
				}
			}
		}
		if(recoverAngle < 120)
		{
			curTurnAcc = Mathf.Min(curTurnAcc + turnAccPow * Time.deltaTime, 1);
		}else{
			curTurnAcc = Mathf.Max(curTurnAcc - turnAccPow * Time.deltaTime, 0);
		}

		Vector3 zsheft = planeTF.localEulerAngles;
		zsheft.z = -45 * curTurnAcc * recoverDir;
		planeTF.localEulerAngles = zsheft;

		float mytuenspd = turnSpeed * Time.deltaTime * curTurnAcc;
		recoverAngle += Mathf.Max(0, mytuenspd);//返航旋转了多少度

		zsheft = myTF.localEulerAngles;
		zsheft.y += recoverDir * mytuenspd;
		myTF.localEulerAngles = zsheft;
	}

	/// <summary>
	/// Moves curTurnAcc toward zero from either sign without overshooting.
	/// </summary>
	private void TurnDown()
	{
		if(curTurnAcc > 0)
		{
			curTurnAcc = Mathf.Max(0, curTurnAcc - turnAccPow * Time.deltaTime);
		}else if(curTurnAcc < 0){
			curTurnAcc = Mathf.Min(0, curTurnAcc + turnAccPow * Time.deltaTime);
		}
	}

	private void SetColor()
	{
		if(flashColor > 0){
			flashColor = Mathf.Max(0, flashColor - Time.deltaTime * 4);
		}
		if(flashColor != lastFlashColor)
		{
			for(int i = 0; i < mats.Count; i++)
			{
				mats[i].color = Color.Lerp(maskColor, Color.white, flashColor);
			}
			lastFlashColor = flashColor;
		}
	}

	private void TurretCooling()
	{
		foreach(TurretData tur in turretDatas)
		{
			tur.Cooling();
		}
	}

	/// <summary>
	/// A ground unit with staticTurret must aim its whole body. It fires only when in range and
	/// when FaceToward returns more than 0.5, meaning the turn ends this frame or over half the
	/// remaining angle fits in one step.
	/// </summary>
	private void TurretLockAndFire(UnitLogic Target, bool enterRange){
		if(staticTurret && !isPlane){
			if(!enterRange) { return; }
			if(FaceToward(Target.myTF.position) <= 0.5f) { return; }
		}
		foreach(TurretData tur in turretDatas)
		{
			tur.Lock(Target);
		}
	}

	/// <summary>
	/// Same gate as the unit overload, for a fixed ground point.
	/// </summary>
	private void TurretLockAndFire(Vector3 Target, bool enterRange){
		if(staticTurret && !isPlane) {
			if(!enterRange) { return; }
			if(FaceToward(Target) <= 0.5f) { return; }
		}
		foreach(TurretData tur in turretDatas)
		{
			tur.Lock(Target);
		}
	}

	/// <summary>
	/// Damage passes through an armor factor sqrt(prc / armor): prc 40 against armor 10 doubles it,
	/// and armorPrc -1 skips this step. Splash scales from 1 at the blast point to 0.3 at the
	/// radius and beyond: radius 4 at distance 2 gives 0.65, halved for same-side hits. Klr, Wkn
	/// and FinalDamageRes properties adjust the result.
	/// </summary>
	public void UnderAttack(DamageData data)
	{
		if(hp <= 0){ return; }
		float damagetext = data.damage;
		float armorBuff = 1;
		if(myAddProp.ContainsKey("LowHpArmorAdd") && hp / maxHp < 0.5f) {
			armorBuff += myAddProp["LowHpArmorAdd"];
		}
		if(data.armorPrc != -1) {
			damagetext *= Mathf.Pow(data.armorPrc / (armor * armorBuff), 0.5f);
		}
		//Caculate the hased damage
		if(data.damageRadius > 0) {
			Vector3 rightPos = myRB.ClosestPointOnBounds(data.exploPoint);
			float distance = (Vector3.Distance(data.exploPoint, rightPos));
			float ares = Mathf.Max(0, 1 - distance / data.damageRadius);
			ares = 0.3f + ares * 0.7f;
			if(data.playerSide == playerSide) {
				ares *= 0.5f;
			}
			damagetext *= ares;
		}

		float finalDamageFactor = 1;
		if(data.myAddProp != null && data.myAddProp.ContainsKey(unitType + "Klr")) {
			finalDamageFactor += data.myAddProp[unitType + "Klr"];
		}
		if(myAddProp.ContainsKey(data.attackerType + "Wkn")){
			finalDamageFactor -= myAddProp[data.attackerType + "Wkn"];
		}
		if(myAddProp.ContainsKey("FinalDamageRes")){
			finalDamageFactor *= (1 - myAddProp["FinalDamageRes"]);
		}
		damagetext *= finalDamageFactor;

		// Fired before hp changes and before the chassis early return, so listeners see every hit.
		OnHpChange(hp, hp - damagetext, maxHp, -damagetext, data.damageTextScale);

		if(bossPart == BossAssemblyPart.Chassic){//boss组装件
			bossDamage += damagetext;
			return;
		}

		hp -= damagetext;
		if(hp <= 0) {//死亡
			stat = UnitStat.Dead;
			UnRegister();
			// Machines burn or explode with equal chance; others always explode.
			if(myType == UnitType.Mechine) {
				if(Random.Range(0f, 1f) < 0.5f) {
					GoToFlame();
				}else{
					GoToExplo();
				}
			}else{
				GoToExplo();
			}
			if(ActModule.singleTon != null)
			{
				if(!controlByPlayer){
					if(data.owner != null && data.owner.controlByPlayer) {
						ActModule.singleTon.ExpAdd(1);
					}
				}else{
					ActModule.singleTon.PlayerDied();
				}
			}
		}else if(myTarget != MainGameManager.singleTon.forceAttackEnemyUnit){
			if(myTarget != null && data.owner != null && myTarget != data.owner && myTarget.controlByPlayer)
			{
				myTarget = data.owner;
			}
		}
	}

	/// <summary>
	/// Plane wrecks drop their model, which falls under gravity with a random pitch spin. Trails
	/// are detached and destroyed after 5 s. Only this component is destroyed, so UnitDeath carries
	/// on the wreck.
	/// </summary>
	private void GoToExplo()
	{
		if(myType == UnitType.Mechine)
		{
			PatManager.singleTon.CallPat("Eft_Explo_TankMedium01", myTF.position, myTF.forward);
			CameraShake.shakeAmount = 1;
		}

		myRB.freezeRotation = false;
		if(myNavAgent != null) {
			myNavAgent.enabled = false;
		}
		if(myNavObs != null) {
			myNavObs.enabled = false;
		}
		GameObject bag;
		if(isPlane) {
			planeTF.SetParent(null);
			myRB.useGravity = true;
			myRB.drag = 0;
			myRB.angularDrag = 3;
			myRB.velocity = planeTF.forward * moveSpeed;
			myRB.angularVelocity = new Vector3(Random.Range(-180f, 180f), 0, 0);
			bag = planeTF.gameObject;
		}else{
			bag = gameObject;
		}

		UnitDeath temp = bag.AddComponent<UnitDeath>();
		temp.mats = mats;
		if(myType == UnitType.Creature) {
			myAnim.SetTrigger("Death_Play");
		}
		foreach(Transform tf in TrailTF) {
			tf.parent = null;
			Destroy(tf.gameObject, 5);
		}
		PatManager.singleTon.CallHole(myTF.position, mySize);
		Destroy(this);
	}

	/// <summary>
	/// Darkens every material to 75% of the way from gray to black, lowers the guns and moves the
	/// wreck to the Scrap layer. It also halves mass and records deathPosition so Update can
	/// explode it later.
	/// </summary>
	private void GoToFlame()
	{
		if(myType == UnitType.Mechine)
		{
			PatManager.singleTon.CallPat("Eft_Explo_TankMedium01", myTF.position, myTF.forward);
			CameraShake.shakeAmount = 1;
		}

		foreach(Material mat in mats){
			if(mat.shader == Shader.Find("Tank/Mask")){
				mat.shader = Shader.Find("Jin/Tank Normal");
			}
			mat.color = Color.Lerp(Color.gray, Color.black, 0.75f);
		}
		foreach(TurretData gun in turretDatas) {
			gun.GunDown();
		}
		MeowTool.SetLayer(myTF, LayerMask.NameToLayer("Scrap"));
		PatManager.singleTon.CallTankFire(myTF);
		Vector3 cen = myRB.centerOfMass;
		cen.y = 0;
		myRB.centerOfMass = cen;
		myRB.mass /= 2;
		deathPosition = myTF.position;
	}

	public void OnHpChange(float oldHp, float newHp, float totalHp, float changeHp, float textScale)
	{
		if(onHpChange != null) { onHpChange(oldHp, newHp, totalHp, changeHp, textScale); }
	}

	/// <summary>
	/// HP is capped at maxHp, and the log line runs whether or not healing applied.
	/// </summary>
	public void Heal(float amount)//道具回血
	{
		if(hp >= 0)
		{
			hp += amount;
			if(hp > maxHp) {
				hp = maxHp;
			}
			PatManager.singleTon.CallPat("Eft_Repair", myTF.position, Vector3.forward);
		}
		Debug.Log(name + " healed!");
	}

	/// <summary>
	/// armorPrc -1 skips the armor factor, but the property multipliers still apply.
	/// </summary>
	public void Sucide()
	{
		DamageData dmg = new DamageData();
		dmg.damage = 9999999;
		dmg.armorPrc = -1;
		UnderAttack(dmg);
	}

	/// <summary>
	/// Falls back to the plane model or unit position if no aim point is nearer. For a bomber
	/// asking about a ground unit, the height is replaced by the active terrain's height at that
	/// point.
	/// </summary>
	public Vector3 GetNearestPoint(UnitLogic another)
	{
		float nearest = Mathf.Infinity;
		Vector3 pos;
		if(isPlane){
			pos = planeTF.position;
		}else{
			pos = myTF.position;
		}
		foreach(Transform point in aimPoints)
		{
			float curDis = Vector3.Distance(another.myTF.position, point.position);
			if(curDis < nearest){
				nearest = curDis;
				pos = point.position;
			}
		}
		if(!isPlane && another.isBomber) {
			pos = new Vector3(pos.x, Terrain.activeTerrain.SampleHeight(pos), pos.z);
		}
		return pos;
	}

	/// <summary>
	/// Units without a nav helper, such as planes, return Vector3.zero.
	/// </summary>
	public Vector3 GetNavPoint()
	{
		if(myNavAgentTF) {
			return myNavAgentTF.position;
		}
		return Vector3.zero;
	}

	public void Recoil(string turretRecoilControllerName, float turretDir)
	{
		myAnim.SetFloat("RecoilBase_Offset", turretDir);
		myAnim.SetTrigger("RecoilBase_Play");
		myAnim.SetTrigger(turretRecoilControllerName);
	}

	/// <summary>
	/// Angles are sent as fractions of 90: 45 degrees becomes 0.5.
	/// </summary>
	public void VerticalAim(string animControlerName, float animAngle)
	{
		if(animControlerName != string.Empty) {
			myAnim.SetFloat(animControlerName, animAngle / 90);
		}
	}

	//Interface on Editor
	public void OnPointerClick(PointerEventData data)
	{
		if(MainGameManager.singleTon != null)
		{
			MainGameManager.singleTon.ForceAttack(this);
		}
	}

	/// <summary>
	/// A manual target from ActModule always wins. Otherwise a target farther than minRange is kept
	/// for about one second before a new search, the countdown stepping once per frame.
	/// </summary>
	public IEnumerator PlayerFindTarget()
	{
		if(!controlByPlayer) { yield break; }
		float autoFindEnemy = 1;
		while(true) {
			if(ActModule.singleTon != null && ActModule.singleTon.manualTarget != null){
				myTarget = ActModule.singleTon.manualTarget;
			}else if(myTarget == null) {
				myTarget = MainGameManager.FindAEnemy(this);
			}else if(Vector3.Distance(myTF.position, myTarget.myTF.position) > minRange){
				if(autoFindEnemy > 0){
					autoFindEnemy -= Time.deltaTime;
				}else{
					autoFindEnemy = 1;
					myTarget = MainGameManager.FindAEnemy(this);
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public void LevelUp()
	{
		if(controlByPlayer) {
			maxHp = defaultHp * myBuff.GetBuff("HP");
			hp = maxHp;
		}
	}

	/// <summary>
	/// A REPAIR buff above 1 restores that excess fraction of maxHp per second (1.05 gives 5%).
	/// Below 1 it drains, and only the upper bound is clamped.
	/// </summary>
	private void Repair()
	{
		hp = Mathf.Min(hp + maxHp * (myBuff.GetBuff("REPAIR") - 1) * Time.deltaTime, maxHp);
	}

	/// <summary>
	/// The single aim point is placed a quarter of the collider height above its center, or at the
	/// world center of mass when there is no collider.
	/// </summary>
	private void SetUpAimPoint()
	{
		if(aimPoints.Count > 0)
			return;
		GameObject temp = new GameObject();
		temp.transform.parent = myTF;
		temp.transform.localScale = Vector3.zero;
		aimPoints.Add(temp.transform);
		temp.name = "AimPoint";
		Collider col = GetComponent<Collider>();
		if(col != null){
			temp.transform.position = col.bounds.center + new Vector3(0, col.bounds.size.y * 0.25f, 0);
		}else{
			temp.transform.position = myRB.worldCenterOfMass;
		}
	}

	/// <summary>
	/// AI units re-query every 0.2 to 0.5 s, overwriting targets set by UnderAttack or ForceAttack
	/// at the next query.
	/// </summary>
	public IEnumerator ChangeTarget()
	{
		if(isPlane){
			yield break;
		}
		while(true) {
			myTarget = MainGameManager.FindAEnemy(this);
			yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));
		}
	}

	public void ForceAttack(UnitLogic unit)
	{
		myTarget = unit;
	}

	public void CreatLifeBar()
	{
		if(!isPlane) {
			MainGameManager.singleTon.CreatLifeBar(this);
		}
	}

	/// <summary>
	/// Uses only the first turret, clamping nextFire / fireRate to 0 to 1; returns 0 with no
	/// turrets.
	/// </summary>
	public float GetReloadingRate()
	{
		if(turretDatas.Length > 0)
		{
			return Mathf.Clamp01(turretDatas[0].nextFire / turretDatas[0].fireRate);
		}
		return 0;
	}
}
