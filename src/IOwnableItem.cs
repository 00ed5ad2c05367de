public interface IOwnableItem {
}
