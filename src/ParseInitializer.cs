/*
 * Sets the Parse application ID and .NET key before base.Awake initializes Parse.
 */
using UnityEngine;

public class ParseInitializer : Parse.ParseInitializeBehaviour
{
  void Awake() {
    this.applicationID = "YOUR_PARSE_APPLICATION_ID";
    this.dotnetKey = "YOUR_PARSE_DOTNET_KEY";

    base.Awake();
  }
}
