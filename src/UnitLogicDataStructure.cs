/*
 * Holds serialized turret, fire-point and buff settings, along with the turret's aiming and firing
 * logic. TurretData.Inti must run first: it binds the owning UnitLogic, resolves the aim helper,
 * captures round scales and normalizes damage shares. Cooling counts the fire timers down. Lock
 * turns toward a unit or point, and once aligned and in range, Fire spawns bullets through
 * BulletManager, cycling through fireDatas as a salvo. UnitBattleBuff supplies the AIMING, DAMAGE
 * and RELOAD multipliers.
 */
using UnityEngine;
using System.Collections.Generic;
 

[System.Serializable]
public class TurretData{
	
	private UnitLogic myUnit;
	
	public string nameForDisplay="Turret";
	
	public float damage;
	public float fireRate;
	public float range;
	public float turnSpeed;
	
	public FireData[] fireDatas;
	public float armorPrc;
	public TargetType targetType;
	
	public Transform  myTF;
	public Transform  aimHelper;
	
	public Vector3 helperOffset;
	public float curVaim;
	public int fireIndex;
	/// <summary>
	/// nextFire counts down to the next salvo and nextSubFire to the next shot within it; Fire
	/// keeps shooting while either is at or below zero.
	/// </summary>
	public float nextFire;
	
	public float nextSubFire;
	public float hitRate=1;
	public string vaimAnimName = "VerticalAim";
	public string recoilAnimName="RecoilTurret_Play";
	public string test;
	
	public void Inti(UnitLogic unit){
		myUnit = unit;
		
		// With no braces, the else below pairs with the aimHelper check, so a static turret leaves
		// aimHelper untouched.
		if(!myUnit.staticTurret)
		if(aimHelper != null){
			// Parenting the helper beside myTF puts both local rotations in the same space, so
			// their Euler difference is comparable; the helper is then moved back under myTF.
			aimHelper.parent = myTF.parent;
			helperOffset = myTF.localEulerAngles - aimHelper.localEulerAngles;
			aimHelper.parent = myTF;
		}else{
			aimHelper = myTF;
		}
		
		float sum = 0;
		
		foreach(FireData fd in fireDatas){
			sum += fd.damageRate;
			
			if(fd.solidBulletShowTf != null){
				fd.solidBulletShowTfSize = fd.solidBulletShowTf.localScale;
			}
		}
		
		// Rescales the shares to sum to 1, e.g. rates 1 and 3 become 0.25 and 0.75, so one full
		// salvo deals damage once in total.
		foreach(FireData fd in fireDatas){
			fd.damageRate /= sum;
			
		}
	}
	
	private bool FaceToward(Vector3 pos){
		if(myUnit.staticTurret){
			return true;
		}
		
		bool wtf1 = true;
		bool wtf2 = true;
		
		//roatte
		Vector3 rot = MeowTool.GetRotationForTransformForward(aimHelper,pos);
		float angle = rot.y;
		Vector3 newRot = myTF.localEulerAngles;
		
		// Example: turnSpeed 90, deltaTime 0.02 and AIMING buff 1 give a 1.8 degree step; the yaw
		// snaps when within one step and counts as aimed within 5.4 degrees.
		float step = turnSpeed * Time.deltaTime * myUnit.myBuff.GetBuff("AIMING");

		if (Mathf.Abs(angle) <= step){
			newRot.y += angle;
			wtf1 = true;
		}else{
			if (angle > 0){
				newRot.y += step;
			}else if(angle < 0){
				newRot.y -= step;
			}
			
			if(Mathf.Abs(angle) <= step * 3){
				wtf1 = true;
			}else{
				wtf1=false;
			}
		}
		//roatte
		
		//vaim
		float Vangle = rot.z;
		
		// The pitch takes its sign from whether the target is above the aim helper, and curVaim
		// then moves toward it by the same step limit.
		if(aimHelper.position.y <= pos.y){
			Vangle = Mathf.Abs(Vangle);
		}else{
			Vangle = - Mathf.Abs(Vangle);
		}
		
		float Vstep = turnSpeed * Time.deltaTime * myUnit.myBuff.GetBuff("AIMING");

		float dAngle = curVaim- Vangle;
		
		if (Mathf.Abs(dAngle) <= Vstep){
			curVaim = Vangle;
			wtf2 = true;
		}else{
			if (dAngle > 0){
				curVaim-= Vstep;
			}else	{
				curVaim += Vstep;
			}
			
			if(Mathf.Abs(dAngle) <= Vstep*3){
				wtf2 = true;
			}else{
				wtf2=false;
			}
		}
		//vaim
		myUnit.VerticalAim(vaimAnimName,curVaim);
		
		
		myTF.localEulerAngles = newRot;
		
		// True only when both yaw and pitch are within three steps, so shooting can start slightly
		// before the turret is fully on target.
		return wtf1 && wtf2;
    }
	
	private void AimRecovery(){
		
	}
	
	private void Fire(UnitLogic target,Vector3 targetPosition){
		// Loops so several shots can leave in one frame when delays are at or below zero; each
		// pass fires fireDatas[fireIndex] and then advances the index.
		while(nextFire <= 0 ||  nextSubFire <= 0){
	
			PatManager.singleTon.CallPat(fireDatas[fireIndex].fireType,fireDatas[fireIndex].firePos);
			
			if(fireIndex == 0){
				// Only the first fire point starts the salvo cooldown, at least 0.01 seconds, and
				// triggers recoil with the yaw scaled to 0..1.
				nextFire = Mathf.Max(0.01f,fireRate);
				
				if(recoilAnimName !=  string.Empty){
					if(myTF != null){
						myUnit.Recoil(recoilAnimName,myTF.localEulerAngles.y / 360f);
					}else{
						myUnit.Recoil(recoilAnimName,0);
					}
				}
			}
			
			DamageData data =  new DamageData();
			// Example: damage 100, damageRate 0.5, DAMAGE buff 1, and LowHpDamageAdd 0.2 while
			// below half health give 100 × 0.5 × 1.2 = 60.
			data.damage = damage * fireDatas[fireIndex].damageRate * myUnit.myBuff.GetBuff("DAMAGE");
			
			
			
			float achivementSum= 1;
			
			if(myUnit.myAddProp == null){
				myUnit.myAddProp = new Dictionary<string, float>();
			}
			
			if( myUnit.myAddProp.ContainsKey("LowHpDamageAdd") && myUnit.hp/myUnit.maxHp < 0.5f){
				achivementSum += myUnit.myAddProp["LowHpDamageAdd"];
			}
			
			if( target != null && myUnit.myAddProp.ContainsKey("VsLowHpDamageAdd") && myUnit.hp > target.hp){
				achivementSum += myUnit.myAddProp["VsLowHpDamageAdd"];
			}
			
			if( target != null && myUnit.myAddProp.ContainsKey("VsHighHpDamageAdd") && myUnit.hp < target.hp){
				achivementSum += myUnit.myAddProp["VsHighHpDamageAdd"];
			}	
			
			data.damage *= achivementSum;
			
			data.damageRate = fireDatas[fireIndex].damageRate;
			data.delay = 0;
			data.damageRadius = fireDatas[fireIndex].damageRadius;
			data.playerSide = myUnit.playerSide;
			data.friendlyFire = fireDatas[fireIndex].friendlyFire;
			data.armorPrc = armorPrc;
			data.targetPosition = targetPosition;
			data.owner = myUnit;
			data.attackerType = myUnit.unitType;
			data.myAddProp = myUnit.myAddProp;
			
			
			// Only shots with hitRate of 1 or more carry a target. Others aim at a point scattered
			// by (1 - hitRate) of the shooting distance, e.g. up to 5 units at 20 units and
			// hitRate 0.75.
			if(hitRate>= 1){
				data.target = target;
			}
			
			if(hitRate<1){
				Vector3 rand =fireDatas[fireIndex].firePos.position - data.targetPosition;	
				
				Vector3 deviationScale = rand.magnitude *Random.insideUnitSphere;
				deviationScale = deviationScale  * (1-hitRate);
				
				data.targetPosition += deviationScale;
			}
			
			// When the fire point lies inside the target's bounds, ClosestPointOnBounds returns it
			// unchanged, so a point-blank shot always carries the target.
			if(target != null && target.myRB.ClosestPointOnBounds(fireDatas[fireIndex].firePos.position) == fireDatas[fireIndex].firePos.position){
				data.target =target;
				data.targetPosition = fireDatas[fireIndex].firePos.position;
			}
			
			// Hides the visible round on this fire point; ReloadSolidBulletTf restores it from the
			// scale captured in Inti.
			if(fireDatas[fireIndex].solidBulletShowTf != null){
				fireDatas[fireIndex].solidBulletShowTf.localScale = Vector3.zero;
			}
			
			Bullet b = BulletManager.CreatBullet(fireDatas[fireIndex].bulletType ,myUnit.playerSide );
			b.Inti(data,fireDatas[fireIndex].firePos);
			
			// After the last fire point, the sub-shot delay equals the salvo cooldown and the
			// index wraps to 0; otherwise the next point waits fireRate × nextShootByRate +
			// nextShootByTime.
			if(fireDatas.Length <= fireIndex+1){
				nextSubFire = nextFire;
				fireIndex=0;
			}else{
				nextSubFire = fireRate * fireDatas[fireIndex].nextShootByRate + fireDatas[fireIndex].nextShootByTime;
				fireIndex++;	
			}
		}
	}
	public void Cooling(){
		if(nextFire > 0 ||  nextSubFire > 0){
			// Both timers fall at the RELOAD buff rate, so a buff of 2 halves every wait.
			nextFire -= Time.deltaTime * myUnit.myBuff.GetBuff("RELOAD");
			nextSubFire-= Time.deltaTime * myUnit.myBuff.GetBuff("RELOAD");
			
			// Once the salvo cooldown ends, this resets the sequence and shows the rounds again,
			// even if the salvo was only partly fired.
			if(nextFire <=0){
				nextSubFire =0;
				fireIndex = 0;
				ReloadSolidBulletTf();
			}
		}
	}
	
	
	
	public void Lock(UnitLogic Target){
		// Aims at the target's point nearest this unit and returns until aligned; range is checked
		// horizontally only.
		Vector3 aimPosition = Target.GetNearestPoint(myUnit);
		
		if(!myUnit.staticTurret){
			if(FaceToward(aimPosition) == false){
				return;
			}
		}

		Vector3 distance = aimPosition - myUnit.myTF.position;
		distance.y = 0;
		if( distance.magnitude > range){
			return;
		}
		
		Fire(Target,aimPosition);
	}
	
	public void Lock(Vector3 Target){
		if(!myUnit.staticTurret){
			if(FaceToward(Target) == false){
				return;
			}
		}

		Vector3 distance = Target - myUnit.myTF.position;
		distance.y = 0;
		if( distance.magnitude > range){
			return;
		}
		
		Fire(null,Target);
	}
	
	public void ReloadSolidBulletTf(){
		foreach(FireData fd in fireDatas){
			if(fd.solidBulletShowTf != null){
				fd.solidBulletShowTf.localScale = fd.solidBulletShowTfSize;
			}
		}
	}
	
	public void GunDown(){
		
		myUnit.VerticalAim(vaimAnimName,-1);
		
	}
}

[System.Serializable]
public class BossTurretData{


	public Transform pos;
	public UnitLogic data;
}

[System.Serializable]
public class FireData{
	
	public Transform firePos;
	
	public float damageRate =1;
	public float nextShootByRate;
	public float nextShootByTime;
	
	public int fireType;
	
	public string bulletType;
	
	public int damageIndex;
	public int damageRoumdIndex;
	
	public Transform solidBulletBirthPos;
	public Transform solidBulletRailEndPos;
	public Transform solidBulletShowTf ;
	public Vector3 solidBulletShowTfSize;
	
	public float damageRadius;
	public bool friendlyFire;
}

public class UnitBattleBuff{
	public Dictionary<string,float> staticBuffs = new Dictionary<string, float>();

	/// <summary>
	/// Missing keys yield 1, so an unset buff leaves multiplied values unchanged.
	/// </summary>
	public float GetBuff(string key){
		if(!staticBuffs.ContainsKey(key)){
			return 1;
		}

		return staticBuffs[key];
	}
	public void SetBuff(string key,float val){
		staticBuffs[key] = val;
	}
}
