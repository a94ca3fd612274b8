/*
 * Holds a 9-character user id and a 12-character password split into three equal pieces each;
 * shorter input makes Substring throw, and characters past those lengths are ignored.
 */
using UnityEngine;

public class StructTelvotroUidAndPassword {
	//UID
	public string id1;
	public string id2;
	public string id3;
	
	//Passwword
	public string pass1;
	public string pass2;
	public string pass3;

	public void setPassword(string passwordFull) {
		pass1 = passwordFull.Substring(0,4);
		pass2 = passwordFull.Substring(4,4);
		pass3 = passwordFull.Substring(4*2,4);
	}
	
	public void setUid(string uidFull) {
		id1 = uidFull.Substring(0,3);
		id2 = uidFull.Substring(3,3);
		id3 = uidFull.Substring(3*2,3);
	}
}
