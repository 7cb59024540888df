/*
 * An attribute taking a Type; its constructor discards the argument, so only its presence on a
 * member matters.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {

	public MonoPInvokeCallbackAttribute(Type type) {
	}
}
