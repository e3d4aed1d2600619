/*
 * A serializable enum of ten two-letter language codes, numbered 0 through 9.
 */
using System;

[Serializable]
public enum Languages
{
	EN,
	ES,
	ID,
	CS,
	CT,
	KR,
	PR,
	IT,
	FR,
	TU,
}
