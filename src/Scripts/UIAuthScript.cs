/*
 * Switches the authentication screen between the register, login, forgot-password and new-password
 * forms, leaving exactly one of them active. It then hands that form's input fields to the
 * GameManager. Each enable method sets all four form flags and rebinds only the fields its form
 * has. Fields a form lacks stay bound to whatever an earlier tab set. Start opens the login tab,
 * and disableAllTabs hides every form without touching the bindings.
 */
using System;

[Serializable]
public class UIAuthScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject register_form;

	public UnityEngine.GameObject login_form;

	public UnityEngine.GameObject forgot_form;

	public UnityEngine.GameObject newpass_form;

	public UnityEngine.UI.InputField register_nickUI;

	public UnityEngine.UI.InputField register_mailUI;

	public UnityEngine.UI.InputField register_passUI;

	public UnityEngine.UI.InputField register_rpassUI;

	public UnityEngine.UI.InputField login_nickUI;

	public UnityEngine.UI.InputField login_passUI;

	public UnityEngine.UI.InputField forgot_mailUI;

	public UnityEngine.UI.InputField forgot_codeUI;

	public UnityEngine.UI.InputField recover_passUI;

	public UnityEngine.UI.InputField recover_rpassUI;


	public void enableRegisterTab()
	{
		register_form.active = true;
		login_form.active = false;
		forgot_form.active = false;
		newpass_form.active = false;
		// Each call looks up an object named GameManager that must carry a GameManagerScript. If
		// either is missing, the chained GetComponent call throws.
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setNickUI(register_nickUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setMailUI(register_mailUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setPassUI(register_passUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setRPassUI(register_rpassUI);
	}

	public void enableLoginTab()
	{
		register_form.active = false;
		login_form.active = true;
		forgot_form.active = false;
		newpass_form.active = false;
		// Mail and repeat-password bindings are not touched here. After the register tab, the
		// GameManager still holds the register form's mail and repeat-password fields.
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setNickUI(login_nickUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setPassUI(login_passUI);
	}

	public void enableForgotTab()
	{
		register_form.active = false;
		login_form.active = false;
		forgot_form.active = true;
		newpass_form.active = false;
		// Nick and password bindings keep whatever the previous tab set.
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setMailUI(forgot_mailUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setCodeUI(forgot_codeUI);
	}

	public void enableNewPasswordTab()
	{
		register_form.active = false;
		login_form.active = false;
		forgot_form.active = false;
		newpass_form.active = true;
		// These replace the password fields set by the register or login tab. Mail and code stay
		// bound to the forgot form's fields.
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setPassUI(recover_passUI);
		UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().setRPassUI(recover_rpassUI);
	}

	public void disableAllTabs()
	{
		register_form.active = false;
		login_form.active = false;
		forgot_form.active = false;
		newpass_form.active = false;
	}

	public void Start()
	{
		enableLoginTab();
	}

	public void Update()
	{
	}
}
