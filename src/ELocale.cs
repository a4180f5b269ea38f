/*
 * Lists the locales KOR and TAI, numbered 0 and 1 by default.
 */
using UnityEngine;

public enum ELocale
{
    KOR,
    TAI,
}
