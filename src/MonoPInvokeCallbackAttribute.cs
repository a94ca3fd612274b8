/*
 * An attribute whose constructor takes a Type and keeps no state, so it only marks what it is
 * applied to.
 */
using UnityEngine;
using System;


public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute( Type type ) {}
}
