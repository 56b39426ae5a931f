// a cloud-save activity under way (GPGSAcitvityManager keeps them)
public interface IGPGSActivity
{
}
