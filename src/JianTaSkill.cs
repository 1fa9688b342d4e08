/*
 * Behaves exactly as ZhenJi, adding no overrides.
 */
using CsvParserBase;
using UnityEngine;

public class JianTaSkill : ZhenJi
{

}
