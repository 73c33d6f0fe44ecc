/*
 * Declares event handler signatures. Most pass the sender plus one value, such as a time, a
 * playback state, a text value or a dialog answer. The collision and trigger handlers take the
 * sending GameObject and Unity's contact data, and SaveGameDocumentHandler returns a bool.
 */
using UnityEngine;

public delegate void AudioFadeEventHandler(object sender, float time);

public delegate void CollisionEventHandler(GameObject sender, Collision collision);

public delegate void InputTextValueChangedEventHandler(object sender, string value);

public delegate void PathFinishedEventHandler(object sender);

public delegate void ReplayStateChangedEventHandler(object sender, PlaybackStates state);

public delegate void ReplayTimeChangedEventHandler(object sender, float time);

public delegate bool SaveGameDocumentHandler(object sender, SaveGameDocumentEventArgs e);

public delegate void SceneFadeEventHandler(object sender, float time);

public delegate void TriggerEventHandler(GameObject sender, Collider collider);

public delegate void YesNoDialogResultEventHandler(object sender, bool confirmed);
