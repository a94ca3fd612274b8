/*
 * LitJson mapping targets for the user-creation reply; field names must match the JSON keys.
 */
using LitJson;

public class TELVOTROCreateResult {
	public string status;
	public TELVOTROCreateEntity entities;
	public int code;
	public string message;
}

public class TELVOTROCreateEntity {
	public int telvotro_user_id;
	public string telvotro_token;
}
