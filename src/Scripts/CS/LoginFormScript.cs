/*
 * Moves keyboard focus through the input fields on Tab, wrapping after the last. Example: with
 * three fields, index 2 goes to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
[Serializable]
public class LoginFormScript : MonoBehaviour
{
    public InputField[] inputs;
    public EventSystem esystem;
    /// <summary>
    /// Starts at 0, so the first Tab selects the second field.
    /// </summary>
    private int selectedfield;
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if ( UnityEngine.Input.GetKeyDown(KeyCode.Tab) )
        {
            this.selectedfield++;
            this.selectedfield %= inputs.Length;
            this.esystem.SetSelectedGameObject(this.inputs[ this.selectedfield ].gameObject, null);
        }
    }
}
