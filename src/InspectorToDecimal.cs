/*
 * Empty PropertyAttribute subclass; applied to a field, it adds nothing itself.
 */
using UnityEngine;

public class InspectorToDecimal : PropertyAttribute {

}
