/*
 * Same signature as Model.NotifyCheckedChanged, yet a distinct, non-interchangeable delegate type.
 */
namespace RalteTec.WpfForm.PublicClass
{
    public delegate void NotifyCheckedChanged(string fieldName, bool isChecked, int index);
}
