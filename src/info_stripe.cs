using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Public fields are UI references, plus the context kept between an open_* call and its toggle_*
/// handler; each dialog kind is one panel switched on inside the same strip.
/// </summary>
public class info_stripe : MonoBehaviour {

  // Components.
  public Animator anim;
  /// <summary>
  /// Button whose enabled flag reset_windows clears; only the achievement view and the radio menu,
  /// super soak, level up, surge, port, landmark, fishing slot and loadout dialogs turn it back on.
  /// </summary>
  public Button guard;
  /// <summary>
  /// Control shown under queued messages; reset_windows hides it, and queue_next, the
  /// completed-contract view and the landmark dialog switch it back on.
  /// </summary>
  public GameObject button;

  // Text.
  public GameObject text;
  public TextMeshProUGUI text_message;

  // Picture.
  public GameObject picture;
  public Image picture_sprite;
  public TextMeshProUGUI picture_message;

  // Flag.
  public GameObject flag;
  public RawImage flag_texture;
  public TextMeshProUGUI flag_message;

  // Achievement.
  public GameObject achievement;
  public Image achievement_stars;
  public TextMeshProUGUI achievement_title;
  public TextMeshProUGUI achievement_description;
  public TextMeshProUGUI achievement_completed;
  public TextMeshProUGUI achievement_reward_gold;
  public TextMeshProUGUI achievement_reward_cash;
  public TextMeshProUGUI achievement_reward_exp;
  public TextMeshProUGUI achievement_prompt;

  // Contract.
  public contract contract_data;

    public GameObject contract_posting;
    public GameObject contract_posting_prompt;
    public GameObject contract_posting_complete;

    public Image contract_posting_marina;
    public TextMeshProUGUI contract_posting_reward_cash;
    public TextMeshProUGUI contract_posting_reward_exp;
    public RectTransform contract_posting_content;
    public GameObject contract_posting_button_decline; // Decline. Go away. Cancel.
    public GameObject contract_posting_button_accept; // Accept. Add to Contract Pile.
    public GameObject contract_posting_button_cancel_contract; // Cancel. Complete early.
    public GameObject contract_posting_button_return; // Return. Back.

    /// <summary>
    /// Pooled tiles currently laid out in contract_posting_content; each contract view deactivates
    /// and forgets them before taking fresh ones from ObjectManager, so the list only holds the
    /// tiles of the last contract shown.
    /// </summary>
    public List<order_tile> order_tiles;

  // Sell.
  public GameObject sell;
  public TextMeshProUGUI sell_dialog;

    // Modify
    public GameObject mod;

    // Tow
    public GameObject tow;
    public TextMeshProUGUI tow_cash_value;
    public TextMeshProUGUI tow_blue_chip_value;

    // Radio Menu.
    public GameObject radio_menu;
    public TextMeshProUGUI radio_menu_contracts_slots;
    public TextMeshProUGUI radio_menu_timemachine_blue_chip_value;

    // Rate.
    public GameObject rate;
    /// <summary>
    /// Star count last chosen through toggle_star; toggle_send_rating treats 4 or more as a
    /// positive rating. open_rating_dialog greys the stars but leaves this value as it was.
    /// </summary>
    public int rate_star_value;
    public Image rate_star_1;
    public Image rate_star_2;
    public Image rate_star_3;
    public Image rate_star_4;
    public Image rate_star_5;

    // Message.
    public GameObject message;

    // Fish info.
    public GameObject fish_info;
    public Image fish_icon;
    public Image fish_star_icon;
    public TextMeshProUGUI fish_title;
    public GameObject fish_info_description;
    public TextMeshProUGUI fish_description;
    public GameObject fish_info_details;
    public TextMeshProUGUI fish_price;
    public TextMeshProUGUI fish_depth;
    public TextMeshProUGUI fish_bait;
    public TextMeshProUGUI fish_gear;
    public TextMeshProUGUI fish_abundance;

    // Map gps.
    public GameObject super_soak;
    public GameObject cancel_soak;

    // Port or landmark.
    public GameObject port;
    public GameObject port_button_unlock;
    public GameObject port_button_unlock_level;
    public GameObject port_button_info;
    public GameObject port_button_go_here;
    public GameObject port_prices;
    public Image port_logo;
    public Image port_icon;
    public RawImage port_flag_country;
    public RawImage port_flag_state;
    public TextMeshProUGUI port_header;
    public TextMeshProUGUI port_name;
    public TextMeshProUGUI port_price_gold;
    public TextMeshProUGUI port_price_cash;
    public TextMeshProUGUI port_description;
    public TextMeshProUGUI port_city;
    public TextMeshProUGUI port_unlock;
    public TextMeshProUGUI port_level_requirement;
    public GameObject port_hud;
    public Image port_circle_hud_general;
    public Image port_circle_hud_A;
    public Image port_circle_hud_B;
    public Image port_circle_hud_C;
    public Image port_circle_hud_D;
    public Image port_circle_hud_E;
    public Image port_circle_hud_F;

    // Landmark.
    public GameObject landmark;
    public Image landmark_icon;
    public TextMeshProUGUI landmark_title;
    public TextMeshProUGUI landmark_description;

    // Fishing loadout.
    public GameObject fishing_spot;
    /// <summary>
    /// Profile chosen for the slot purchase or the loadout menu; open_fishing_loadout_menu replaces
    /// it with loadout A to D, and the loadout save, load and display code read it.
    /// </summary>
    public fishing_profile fishing_profile;

    public GameObject fishing_loadout_purchase; // Purchase dialog.
    public GameObject fishing_loadout_menu; // Open loadout in users menu.
    /// <summary>
    /// Loadout slot 0 to 3, mapped to A to D, that toggle_buy_fishing_loadout unlocks and
    /// open_fishing_loadout_menu displays.
    /// </summary>
    public int fishing_loadout_index;

    public TextMeshProUGUI reel_title;
    public TextMeshProUGUI reel_quantity;

    public TextMeshProUGUI rod_title;
    public TextMeshProUGUI rod_quantity;

    public TextMeshProUGUI lure_title;
    public TextMeshProUGUI lure_quantity;

    public TextMeshProUGUI line_title;
    public TextMeshProUGUI line_quantity;

    // Fish population.
    public GameObject fish_population;

    // Fish surge.
    public GameObject fish_surge;
    public TextMeshProUGUI fish_surge_header;
    public TextMeshProUGUI fish_surge_value;
    public Image fish_surge_icon;

    // Dump fish.
    public GameObject fish_dump;
    public Image fish_dump_icon;
    public TextMeshProUGUI fish_dump_dialog;

    // Drone purchase.
    public GameObject drone_purchase;

    // Level Up.
    public GameObject level_up;
    public TextMeshProUGUI level_up_text;

    // Switch Boat.
    public GameObject switch_boat;
    public TextMeshProUGUI switch_boat_text;

    // Overall.
    public int target_level;
    /// <summary>
    /// Fish whose surge dialog is open; toggle_fish_surge_yes reads its fish_surge_cost and name.
    /// </summary>
    public metadata metadata;
    /// <summary>
    /// Map pin whose port dialog is open; the unlock, go-here and info handlers act on its marina.
    /// </summary>
    public pin pin;
    public fish_data fish_data;
    /// <summary>
    /// Pending notices, head first; index 0 is what the strip shows, and only finish_message
    /// removes it. The send_message overloads create the list on first use, while queue_next,
    /// callback and finish_message read it without a null check, so it exists only after the first
    /// send_message.
    /// </summary>
    public List<message_packet> queue;
    /// <summary>
    /// Chooses when the head packet's callback runs: false runs it in callback(), true runs it in
    /// finish_message just before the packet is removed. Each send_message overwrites it, so it
    /// reflects the most recently queued packet rather than the one on screen; the text overload
    /// always sets false.
    /// </summary>
    public bool post_event;
    /// <summary>
    /// Boat picked in open_switch_boat and made current by toggle_switch_boat.
    /// </summary>
    public boat boat;

    // Methods:
    public void send_message(string str, UnityEvent callback = null) {
        // Queues a plain text notice. When the strip is already active, the packet only waits
        // behind the current one. When the strip is inactive, it is activated, its animator is
        // enabled and queue_next shows the head at once. Handlers that call this while a dialog is
        // open follow it with their own queue_next, because the strip is still active.
        if (this.queue == null) {
            this.queue = new List<message_packet>();
        }

        // Text notices always select the callback() path for their UnityEvent.
        this.post_event = false;

        message_packet packet = new message_packet();
        packet.type = message_type.text;

        packet.message = str;

        packet.callback = callback;

        this.queue.Add(packet);

        // activeSelf is the only trigger for showing: an active strip keeps its current panel or
        // dialog, and the new packet surfaces later through finish_message or an explicit
        // queue_next.
        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
            this.anim.enabled = true;

            this.queue_next();
        }
    }

    /// <summary>
    /// Same queueing as the text overload, but the packet carries a sprite shown beside the text,
    /// and post selects whether its callback runs in callback() or in finish_message.
    /// </summary>
    public void send_message(Sprite sprite, string str, UnityEvent callback = null, bool post = false) {
        if (this.queue == null) {
            this.queue = new List<message_packet>();
        }

        this.post_event = post;

        message_packet packet = new message_packet();
        packet.type = message_type.picture;

        packet.sprite = sprite;
        packet.message = str;

        packet.callback = callback;

        this.queue.Add(packet);

        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
            this.anim.enabled = true;

            this.queue_next();
        }
    }

    /// <summary>
    /// Flag variant: the packet's texture goes into the flag_texture RawImage alongside the
    /// message.
    /// </summary>
    public void send_message(Texture texture, string str, UnityEvent callback = null, bool post = false) {
        if (this.queue == null) {
            this.queue = new List<message_packet>();
        }

        this.post_event = post;

        message_packet packet = new message_packet();
        packet.type = message_type.flag;

        packet.texture = texture;
        packet.message = str;

        packet.callback = callback;

        this.queue.Add(packet);

        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
            this.anim.enabled = true;

            this.queue_next();
        }
    }

    /// <summary>
    /// Queues an achievement notice; the title, stars, rewards and completion state are read from
    /// the metadata only when queue_next reaches this packet.
    /// </summary>
    public void send_message(metadata_achievement data, UnityEvent callback = null, bool post = false) {
        if (this.queue == null) {
            this.queue = new List<message_packet>();
        }

        this.post_event = post;

        message_packet packet = new message_packet();
        packet.type = message_type.achievement;

        packet.metadata_achievement = data;

        packet.callback = callback;

        this.queue.Add(packet);

        // Logs the queue length after adding, so a first achievement on an empty queue logs 1.
        Debug.Log("ACHIEVEMENT" + this.queue.Count);

        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
            this.anim.enabled = true;

            this.queue_next();
        }
    }

    /// <summary>
    /// Queues a completed contract; queue_next hands it to open_contract_dialog_completed instead
    /// of filling a panel itself.
    /// </summary>
    public void send_message(contract contract, UnityEvent callback = null, bool post = false) {
        if (this.queue == null) {
            this.queue = new List<message_packet>();
        }

        this.post_event = post;

        message_packet packet = new message_packet();
        packet.type = message_type.contract;

        packet.contract = contract;

        packet.callback = callback;

        this.queue.Add(packet);

        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
            this.anim.enabled = true;

            this.queue_next();
        }
    }

    /// <summary>
    /// Shows the head packet without removing it. With an empty queue it plays the close animation
    /// instead, so handlers that sent no message can still call it to dismiss a dialog, as
    /// toggle_buy_fishing_spot does. Because the head is shown, a message queued behind older ones
    /// is not the one displayed.
    /// </summary>
    public void queue_next() {
        // The debug line in this branch always logs 0.
        if (this.queue.Count == 0) {
            Debug.Log(this.queue.Count);
            this.toggle_stripe();
        }
        else {
            // reset_windows hides every panel, reactivates the strip and restarts "open" before
            // the one panel for this packet type is enabled.
            this.reset_windows();
            this.button.SetActive(true);
            message_packet packet = this.queue[0];

            switch (packet.type) {

                case message_type.text: this.text.SetActive(true);
                this.text_message.text = this.queue[0].message;
                break;

                case message_type.picture: this.picture.SetActive(true);
                this.picture_sprite.sprite = this.queue[0].sprite;
                this.picture_message.text = this.queue[0].message;
                break;

                case message_type.flag: this.flag.SetActive(true);
                this.flag_texture.texture = this.queue[0].texture;
                this.flag_message.text = this.queue[0].message;
                break;

                case message_type.achievement: this.achievement.SetActive(true);
                this.achievement_title.text = this.queue[0].metadata_achievement.title;

                // A true entry for the achievement id shows the completed label and the prompt.
                // False hides both, so a reused panel does not keep them from the previous
                // achievement.
                if (CareerManager.instance.achievement_dictionary[this.queue[0].metadata_achievement.achievement_id]) {
                    this.achievement_completed.gameObject.SetActive(true);
                    this.achievement_prompt.gameObject.SetActive(true);
                }
                else {
                    this.achievement_completed.gameObject.SetActive(false);
                    this.achievement_prompt.gameObject.SetActive(false);
                }

                // get_star turns star_rating into a sprite; the three rewards are shown as plain
                // integers.
                this.achievement_stars.sprite = ui_hud.instance.get_star(this.queue[0].metadata_achievement.star_rating);
                this.achievement_description.text = this.queue[0].metadata_achievement.description;
                this.achievement_reward_cash.text = this.queue[0].metadata_achievement.reward_cash.ToString();
                this.achievement_reward_gold.text = this.queue[0].metadata_achievement.reward_gold.ToString();
                this.achievement_reward_exp.text = this.queue[0].metadata_achievement.reward_exp.ToString();
                // The achievement view runs with guard enabled, unlike the other message types,
                // which keep the disabled state reset_windows left.
                this.guard.enabled = true;
                break;

                // The contract view resets the windows again and builds its own tile list inside
                // open_contract_dialog_completed.
                case message_type.contract:
                    this.open_contract_dialog_completed(this.queue[0].contract);
                    break;

            }
        }
    }

    /// <summary>
    /// Closes the strip by restarting the "close" state from time zero on layer 0. The animator is
    /// re-enabled first because callback() turns it off. Neither queue nor the object's active
    /// state is touched here.
    /// </summary>
    public void toggle_stripe() {
        this.anim.enabled = true;
        this.anim.Play("close", 0, 0);
    }

    /// <summary>
    /// Turns the animator off. Then, for packets queued with post_event false, it invokes the head
    /// packet's UnityEvent without removing the packet. An empty queue or a null callback does
    /// nothing beyond stopping the animator.
    /// </summary>
    public void callback() {
        this.anim.enabled = false;

        // When post_event is true nothing runs here; finish_message invokes the callback instead.
        if (!this.post_event) {
            if (this.queue.Count > 0) {
                message_packet packet = this.queue[0];
                if (packet.callback != null) {
                    this.queue[0].callback.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Retires the head packet: it runs the callback when post_event is true, removes the packet,
    /// then shows the next packet or deactivates the strip. Example: with two packets queued, the
    /// first is removed and queue_next displays the second. With one, the object is deactivated, so
    /// the next send_message activates it and shows its packet immediately.
    /// </summary>
    public void finish_message() {
        if (this.queue.Count > 0) {
            if (this.post_event) {
                message_packet packet = this.queue[0];
                if (packet.callback != null) {
                    this.queue[0].callback.Invoke();
                }
            }

            this.queue.Remove(this.queue[0]);

            // The strip deactivates only once the queue is empty; otherwise the next packet takes
            // over the same strip.
            if (this.queue.Count > 0) {
                this.queue_next();
            }
            else {
                this.gameObject.SetActive(false);
            }
        }
        else {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the sell confirmation panel, answered by toggle_sell_yes or toggle_sell_no.
    /// </summary>
    public void open_sell_dialog() {
        this.reset_windows();

        this.sell.SetActive(true);
    }

    /// <summary>
    /// Shows the modification confirmation panel, answered by toggle_mods_yes or toggle_mods_no.
    /// </summary>
    public void open_mod_dialog() {
        this.reset_windows();

        this.mod.SetActive(true);
    }

    /// <summary>
    /// Fills the tow confirmation. With tow_service gear equipped the cash line is blank; otherwise
    /// it shows 5% of the boat's cash_value rounded up, so cash_value 1234 gives 61.7 and "($62)".
    /// The blue chip line shows blue_chip_cost, the amount toggle_refuel charges.
    /// </summary>
    public void open_tow_dialog () {
        this.reset_windows();

        this.tow.SetActive(true);

        // gear_equipped(tow_service) makes towing free both here and in toggle_tow_yes.
        if (GameManager.instance.current_boat.gear_equipped(gear_type.tow_service)) {
            this.tow_cash_value.text = string.Empty;
        }
        else {
            this.tow_cash_value.text = "($" + Mathf.CeilToInt(GameManager.instance.current_boat.cash_value * 0.05f).ToString() + ")";
        }

        this.tow_blue_chip_value.text = GameManager.instance.current_boat.blue_chip_cost.ToString();
    }

    /// <summary>
    /// Shows the restock offer that toggle_fish_population_yes charges 10 blue chips for.
    /// </summary>
    public void open_fish_population_dialog() {
        this.reset_windows();

        this.fish_population.SetActive(true);
    }

    /// <summary>
    /// Opens the radio menu with guard enabled and shows the current boat's blue_chip_cost next to
    /// the time machine option, the same amount toggle_time_machine charges.
    /// </summary>
    public void open_radio_menu() {
        this.reset_windows();

        this.radio_menu.SetActive(true);

        this.radio_menu_timemachine_blue_chip_value.text = GameManager.instance.current_boat.blue_chip_cost.ToString();

        this.guard.enabled = true;
    }

    /// <summary>
    /// Shows an offered contract with decline and accept buttons. The previous tiles are
    /// deactivated and the list cleared, then one pooled order_tile is placed per order. After that
    /// the content height, the marina logo and the rewards are set. Unlike the full view, this does
    /// not store data in contract_data; toggle_find_contract has already done so before calling it.
    /// </summary>
    public void open_contract_dialog(contract data) {
        this.reset_windows();
        this.contract_posting.SetActive(true);

        this.contract_posting_prompt.gameObject.SetActive(true);
        this.contract_posting_button_decline.gameObject.SetActive(true);
        this.contract_posting_button_accept.gameObject.SetActive(true);

        int length = this.order_tiles.Count;
        for (int i = 0; i < length; i ++) {
            this.order_tiles[i].gameObject.SetActive(false);
        }

        // Clearing only forgets the old tiles; they were deactivated just above, and the new ones
        // come from the pool again.
        this.order_tiles.Clear();
        // Tiles stack downward 40 units apart, starting 20 below the top; Y ends one step past the
        // last tile and is reused for the content height.
        float Y = -20f;
        Vector2 vector = new Vector2();
        order_tile tile = null;

        // Tile order follows the enumeration order of order_dictionary.Values.
        List<order> orders = new List<order>(data.order_dictionary.Values);
        length = orders.Count;
        for (int k = 0; k < length; k ++) {
            // Each pooled object's order_tile component supplies load_metadata and the rt
            // RectTransform positioned below.
            tile = ObjectManager.instance.order_tile.GetPooledObject().GetComponent<order_tile>();
            // SetParent keeps the world position by default, so the anchored position and the
            // scale are set explicitly afterwards.
            tile.transform.SetParent(this.contract_posting_content.transform);

            tile.load_metadata(orders[k]);

            this.order_tiles.Add(tile);

            // Setup the RT.
            vector = tile.rt.anchoredPosition;
            vector.x = 0f;
            vector.y = Y;
            // Example: three orders place tiles at -20, -60 and -100 and leave Y at -140.
            Y -= 40f;
            tile.rt.anchoredPosition = vector;
            tile.rt.localScale = Vector3.one;
        }

        vector = this.contract_posting_content.sizeDelta;
        // Content height is |Y| but never below 150: three orders give max(150, 140) = 150, five
        // orders give 220, and no orders give 150.
        vector.y = Mathf.Max(150f, Mathf.Abs(Y));
        this.contract_posting_content.sizeDelta = vector;

        vector = this.contract_posting_content.anchoredPosition;
        // Moves the content down by half its height, so a height of 150 gives -75 and a height of
        // 220 gives -110.
        vector.y = Mathf.Max(150f, Mathf.Abs(Y)) / -2f;
        this.contract_posting_content.anchoredPosition = vector;

        this.contract_posting_marina.sprite = data.marina.logo;
        this.contract_posting_reward_cash.text = data.reward_cash.ToString();
        this.contract_posting_reward_exp.text = data.reward_exp.ToString();
    }

    /// <summary>
    /// Shows an accepted contract for review with cancel and return buttons, taking tiles from the
    /// order_tile_full pool. It stores data in contract_data, which toggle_contract_cancel removes.
    /// The layout math matches open_contract_dialog.
    /// </summary>
    public void open_contract_dialog_full(contract data) {
        this.reset_windows();
        this.contract_posting.SetActive(true);

        this.contract_posting_button_cancel_contract.gameObject.SetActive(true);
        this.contract_posting_button_return.gameObject.SetActive(true);
        this.contract_data = data;

        int length = this.order_tiles.Count;
        for (int i = 0; i < length; i ++) {
            this.order_tiles[i].gameObject.SetActive(false);
        }

        this.order_tiles.Clear();
        float Y = -20f;
        Vector2 vector = new Vector2();
        order_tile tile = null;

        List<order> orders = new List<order>(data.order_dictionary.Values);
        length = orders.Count;
        for (int k = 0; k < length; k ++) {
            // Uses the order_tile_full pool, separate from the order_tile pool used for offers.
            tile = ObjectManager.instance.order_tile_full.GetPooledObject().GetComponent<order_tile>();
            tile.transform.SetParent(this.contract_posting_content.transform);

            tile.load_metadata(orders[k]);

            this.order_tiles.Add(tile);

            // Setup the RT.
            vector = tile.rt.anchoredPosition;
            vector.x = 0f;
            vector.y = Y;
            Y -= 40f;
            tile.rt.anchoredPosition = vector;
            tile.rt.localScale = Vector3.one;
        }

        vector = this.contract_posting_content.sizeDelta;
        vector.y = Mathf.Max(150f, Mathf.Abs(Y));
        this.contract_posting_content.sizeDelta = vector;

        vector = this.contract_posting_content.anchoredPosition;
        vector.y = Mathf.Max(150f, Mathf.Abs(Y)) / -2f;
        this.contract_posting_content.anchoredPosition = vector;

        this.contract_posting_marina.sprite = data.marina.logo;
        this.contract_posting_reward_cash.text = data.reward_cash.ToString();
        this.contract_posting_reward_exp.text = data.reward_exp.ToString();
    }

    /// <summary>
    /// Shows a completed contract with the complete banner and the button; queue_next reaches it
    /// for contract packets. After reset_windows it activates the object and replays "open" itself,
    /// then lays out the same tile list as the other contract views.
    /// </summary>
    public void open_contract_dialog_completed(contract data) {
        this.reset_windows();
        this.button.SetActive(true);
        this.contract_posting.SetActive(true);

        this.contract_posting_complete.SetActive(true);

        this.gameObject.SetActive(true);
        this.anim.enabled = true;
        this.anim.Play("open", 0, 0);

        int length = this.order_tiles.Count;
        for (int i = 0; i < length; i ++) {
            this.order_tiles[i].gameObject.SetActive(false);
        }

        this.order_tiles.Clear();
        float Y = -20f;
        Vector2 vector = new Vector2();
        order_tile tile = null;

        List<order> orders = new List<order>(data.order_dictionary.Values);
        length = orders.Count;
        for (int k = 0; k < length; k ++) {
            tile = ObjectManager.instance.order_tile_full.GetPooledObject().GetComponent<order_tile>();
            tile.transform.SetParent(this.contract_posting_content.transform);

            tile.load_metadata(orders[k]);

            this.order_tiles.Add(tile);

            // Setup the RT.
            vector = tile.rt.anchoredPosition;
            vector.x = 0f;
            vector.y = Y;
            Y -= 40f;
            tile.rt.anchoredPosition = vector;
            tile.rt.localScale = Vector3.one;
        }

        vector = this.contract_posting_content.sizeDelta;
        vector.y = Mathf.Max(150f, Mathf.Abs(Y));
        this.contract_posting_content.sizeDelta = vector;

        vector = this.contract_posting_content.anchoredPosition;
        vector.y = Mathf.Max(150f, Mathf.Abs(Y)) / -2f;
        this.contract_posting_content.anchoredPosition = vector;

        this.contract_posting_marina.sprite = data.marina.logo;
        this.contract_posting_reward_cash.text = data.reward_cash.ToString();
        this.contract_posting_reward_exp.text = data.reward_exp.ToString();
    }

    /// <summary>
    /// Opens fish details on the description page with the button hidden; toggle_fish_info later
    /// moves to the details page and then closes. The text for both pages is filled in now.
    /// </summary>
    public void open_fish_info(metadata data) {
        this.reset_windows();
        this.button.SetActive(false);
        this.fish_info.SetActive(true);
        this.fish_info_description.gameObject.SetActive(true);
        this.fish_info_details.gameObject.SetActive(false);

        this.fish_star_icon.sprite = ui_hud.instance.get_star(data.star_rating);
        this.fish_icon.sprite = data.sprite;
        this.fish_title.text = data.name;
        this.fish_price.text = data.get_price();
        this.fish_depth.text = data.get_depth();
        this.fish_bait.text = data.get_bait();
        // Abundance follows star_rating 1 to 5, from VERY HIGH to RARE; any other rating leaves
        // the text of the previously shown fish.
        switch (data.star_rating) {
            case 1: this.fish_abundance.text = "VERY HIGH"; break;
            case 2: this.fish_abundance.text = "HIGH"; break;
            case 3: this.fish_abundance.text = "NORMAL"; break;
            case 4: this.fish_abundance.text = "LOW"; break;
            case 5: this.fish_abundance.text = "RARE"; break;
        }
        this.fish_description.text = data.description;
        this.fish_gear.text = data.get_gear();
    }

    /// <summary>
    /// Two-step advance: a visible description page swaps to the details page, and a visible
    /// details page closes the strip. If neither page is active, nothing happens.
    /// </summary>
    public void toggle_fish_info() {
        if (this.fish_info_description.activeSelf) {
            this.fish_info_description.gameObject.SetActive(false);
            this.fish_info_details.gameObject.SetActive(true);
        }
        else if (this.fish_info_details.activeSelf) {
            this.toggle_stripe();
        }
    }

    /// <summary>
    /// Greys all five stars for a fresh rating prompt.
    /// </summary>
    public void open_rating_dialog() {
        this.reset_windows();

        this.rate.SetActive(true);

        this.rate_star_1.color = this.rate_star_2.color = this.rate_star_3.color = this.rate_star_4.color = this.rate_star_5.color = Color.grey;
    }

    /// <summary>
    /// Feedback panel, reached from toggle_send_rating when fewer than four stars were chosen.
    /// </summary>
    public void open_send_message_dialog() {
        this.reset_windows();

        this.message.SetActive(true);
    }

    /// <summary>
    /// Confirmation answered by toggle_cancel_soak_yes.
    /// </summary>
    public void open_cancel_soak_dialog() {
        this.reset_windows();

        this.cancel_soak.SetActive(true);
    }

    /// <summary>
    /// Opens the super soak prompt with guard enabled; both answers queue the map payout.
    /// </summary>
    public void open_super_soak_dialog() {
        this.reset_windows();

        this.super_soak.SetActive(true);

        this.guard.enabled = true;
    }

    /// <summary>
    /// Offers buying levels up to level, at 20 gold per level above GameManager.instance.level, and
    /// promises the same number of chests. For example, level 12 from level 9 gives a difference of
    /// 3, 60 gold and 3 chests. target_level keeps the level for toggle_buy_level_up, which
    /// recomputes the difference at purchase time.
    /// </summary>
    public void open_unlock_level_dialog(int level) {
        this.reset_windows();

        this.level_up.SetActive(true);

        this.guard.enabled = true;

        int difference = level - GameManager.instance.level;

        this.target_level = level;
        this.level_up_text.text = "Level up to Lvl." + level.ToString() + " for " + (difference * 20).ToString() + " gold? This will give you " + difference.ToString() + " chests to open up!";
    }

    /// <summary>
    /// Shows the surge offer for one fish and keeps the fish in metadata for toggle_fish_surge_yes.
    /// The header is the fish name upper-cased followed by SURGE, and the price is its
    /// fish_surge_cost.
    /// </summary>
    public void open_surge_dialog(metadata m) {
        this.reset_windows();

        this.fish_surge.SetActive(true);
        this.guard.enabled = true;

        this.metadata = m;

        this.fish_surge_header.text = this.metadata.name.ToString().ToUpper() + " SURGE";
        this.fish_surge_icon.sprite = this.metadata.sprite;
        this.fish_surge_value.text = this.metadata.fish_surge_cost.ToString();
    }

    /// <summary>
    /// Fills the location dialog for the pin's marina. The type is checked in a fixed order: port,
    /// then oil derrick, then freezer trawler, otherwise marina. Locked ports, oil derricks and
    /// marinas show a price and the unlock button. Unlocked ones and every freezer trawler show the
    /// go-here and info buttons instead. Flags, city, title and logo are set for all types.
    /// </summary>
    public void open_port_dialog(pin p) {
        this.reset_windows();

        this.port.SetActive(true);

        this.guard.enabled = true;

        this.pin = p;
        this.port_description.text = this.pin.marina.description;

        int length, i;

        // Port.
        if (this.pin.marina.port) {
            // The suffix is appended to a description that was freshly reassigned above, so it
            // does not pile up across openings.
            this.port_description.text += " Only for repairs and offloading.";
            this.port_icon.sprite = ui_hud.instance.icon_anchor;
            if (this.pin.marina.locked) {
                this.port_header.text = "UNLOCK PORT";

                // Price.
                int price_cash = 0;
                // Ports default to 25 gold with no cash line. With custom_price the cash price is
                // the marina's cash_value and the gold price is half a percent of it, rounded up;
                // for example, 3000 cash gives 30 * 0.5 = 15 gold.
                int price_gold = 25;
                if (this.pin.marina.custom_price) {
                    price_cash = this.pin.marina.cash_value;
                    price_gold = Mathf.CeilToInt((price_cash / 100f) * 0.5f);
                }
                else {
                    // reset_windows turns port_price_cash back on every time, so it has to be
                    // hidden again here.
                    this.port_price_cash.gameObject.SetActive(false);
                }

                this.port_prices.SetActive(true);
                this.port_price_cash.text = "$" + price_cash;
                this.port_price_gold.text = price_gold.ToString();

                // Button.
                this.port_button_unlock.SetActive(true);
            }
            else {
                this.port_header.text = "PORT";
                this.port_button_go_here.SetActive(true);
                this.port_button_info.SetActive(true);
            }
        }

        // Oil derrick.
        else if (this.pin.marina.oil_derrick) {
            this.port_icon.sprite = ui_hud.instance.icon_oil_derrick;
            if (this.pin.marina.locked) {
                this.port_header.text = "UNLOCK OIL DERRICK";

                // Price.
                int price_gold = 25;

                this.port_prices.SetActive(true);
                this.port_price_gold.text = price_gold.ToString();

                // Button.
                this.port_button_unlock.SetActive(true);

                this.port_price_cash.gameObject.SetActive(false);
            }
            else {
                this.port_header.text = "OIL DERRICK";
                this.port_button_go_here.SetActive(true);
                this.port_button_info.SetActive(true);
            }
        }

        // Freezer trawler.
        else if (this.pin.marina.freezer_trawler) {
            this.port_icon.sprite = ui_hud.instance.icon_freezer_trawler;
            this.port_header.text = "FREEZER TRAWLER";
            this.port_button_go_here.SetActive(true);
            this.port_button_info.SetActive(true);
        }

        // Marina.
        else {
            this.port_description.text += " Able to build new boats.";
            length = DataManager.instance.marina_list.Length;
            // marina_unlock_count is recounted from every entry of DataManager's marina_list each
            // time a marina opens, and the career stat marina_count is overwritten with that
            // total.
            GameManager.instance.marina_unlock_count = 0;
            for (i = 0; i < length; i ++) {
                if (!DataManager.instance.marina_list[i].locked) {
                    GameManager.instance.marina_unlock_count ++;
                }
            }

            CareerManager.instance.overwrite("marina_count", GameManager.instance.marina_unlock_count);

            this.port_icon.sprite = ui_hud.instance.icon_pier;
            if (this.pin.marina.locked) {
                this.port_header.text = "UNLOCK MARINA";

                // Price.
                this.port_prices.SetActive(true);
                int price_gold = 50;

                this.port_price_gold.text = price_gold.ToString();

                // Button.
                this.port_price_cash.gameObject.SetActive(false);
                this.port_button_unlock.SetActive(true);
                
            }
            else {
                this.port_header.text = "MARINA";

                // Up to seven boat points map in order onto the general circle and circles A to F.
                // Every circle is hidden first, then shown and filled by load_state when its index
                // exists. Points past index 6 get no circle.
                this.port_hud.SetActive(true);
                this.port_circle_hud_general.gameObject.SetActive(false);
                this.port_circle_hud_A.gameObject.SetActive(false);
                this.port_circle_hud_B.gameObject.SetActive(false);
                this.port_circle_hud_C.gameObject.SetActive(false);
                this.port_circle_hud_D.gameObject.SetActive(false);
                this.port_circle_hud_E.gameObject.SetActive(false);
                this.port_circle_hud_F.gameObject.SetActive(false);
                for (i = 0; i < this.pin.marina.boat_points.Length; i ++) {
                    switch (i) {
                        case 0: this.port_circle_hud_general.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_general);
                        break;

                        case 1: this.port_circle_hud_A.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_A);
                        break;

                        case 2: this.port_circle_hud_B.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_B);
                        break;

                        case 3: this.port_circle_hud_C.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_C);
                        break;

                        case 4: this.port_circle_hud_D.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_D);
                        break;

                        case 5: this.port_circle_hud_E.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_E);
                        break;

                        case 6: this.port_circle_hud_F.gameObject.SetActive(true);
                        this.pin.marina.boat_points[i].load_state(this.port_circle_hud_F);
                        break;
                    }
                }
                
                this.port_button_go_here.SetActive(true);
                this.port_button_info.SetActive(true);
            }
        }

        // Country and state flags are looked up by id; a null result hides that RawImage so it
        // shows no stale texture.
        material_flag flag = ui_hud.instance.get_flag(this.pin.marina.flag_country_id);
        if (flag != null) {
            this.port_flag_country.gameObject.SetActive(true);
            this.port_flag_country.texture = flag.texture;
        }
        else {
            this.port_flag_country.gameObject.SetActive(false);
        }

        flag = ui_hud.instance.get_flag(this.pin.marina.flag_state_id);
        if (flag != null) {
            this.port_flag_state.gameObject.SetActive(true);
            this.port_flag_state.texture = flag.texture;
        }
        else {
            this.port_flag_state.gameObject.SetActive(false);
        }

        this.port_city.text = this.pin.marina.location;
        this.port_name.text = this.pin.marina.title;
        this.port_logo.sprite = this.pin.marina.logo;
    }

    /// <summary>
    /// Shows a landmark card with the given sprite, title and description, with the button and
    /// guard enabled; no context is stored.
    /// </summary>
    public void open_landmark_dialog(Sprite spr, string title, string description) {
        this.reset_windows();

        this.button.SetActive(true);

        this.landmark.SetActive(true);
        this.landmark_icon.sprite = spr;
        this.landmark_title.text = title;
        this.landmark_description.text = description;

        this.guard.enabled = true;
    }

    /// <summary>
    /// Stores the profile whose slot toggle_buy_fishing_spot unlocks.
    /// </summary>
    public void open_purchase_fishing_slot(fishing_profile profile) {
        this.reset_windows();

        this.fishing_profile = profile;

        this.fishing_spot.SetActive(true);

        this.guard.enabled = true;
    }
    
    /// <summary>
    /// Stores the loadout index that toggle_buy_fishing_loadout unlocks.
    /// </summary>
    public void open_purchase_fishing_loadout(int index) {
        this.reset_windows();

        this.fishing_loadout_index = index;
        
        this.fishing_loadout_purchase.SetActive(true);

        this.guard.enabled = true;
    }

    /// <summary>
    /// Opens a saved loadout: index 0 to 3 puts FishingManager's loadout A to D into
    /// fishing_profile, which update_fishing_loadout_display then reads.
    /// </summary>
    public void open_fishing_loadout_menu(int index) {
        this.reset_windows();

        this.fishing_loadout_index = index;

        this.fishing_loadout_menu.SetActive(true);

        this.guard.enabled = true;

        this.fishing_profile = null;
        switch (this.fishing_loadout_index) {
            case 0: this.fishing_profile = FishingManager.instance.loadout_A; break;
            case 1: this.fishing_profile = FishingManager.instance.loadout_B; break;
            case 2: this.fishing_profile = FishingManager.instance.loadout_C; break;
            case 3: this.fishing_profile = FishingManager.instance.loadout_D; break;
        }

        this.update_fishing_loadout_display();
    }

    /// <summary>
    /// Fills the four gear rows from fishing_profile. An empty slot shows "Empty" with no count. A
    /// filled slot shows the gear title and its count from gear_inventory, keyed by gear name; any
    /// exception from that lookup leaves the count blank.
    /// </summary>
    public void update_fishing_loadout_display() {
        if (this.fishing_profile.metadata_reel == null) {
            this.reel_title.text = "Empty";
            this.reel_quantity.text = string.Empty;
        }
        else {
            this.reel_title.text = this.fishing_profile.metadata_reel.title;
            try {
                this.reel_quantity.text = FishingManager.instance.gear_inventory[this.fishing_profile.metadata_reel.name].ToString();
            }
            catch {
                this.reel_quantity.text = string.Empty;
            }
        }

        if (this.fishing_profile.metadata_rod == null) {
            this.rod_title.text = "Empty";
            this.rod_quantity.text = string.Empty;
        }
        else {
            this.rod_title.text = this.fishing_profile.metadata_rod.title;
            try {
                this.rod_quantity.text = FishingManager.instance.gear_inventory[this.fishing_profile.metadata_rod.name].ToString();
            }
            catch {
                this.rod_quantity.text = string.Empty;
            }
        }

        if (this.fishing_profile.metadata_lure == null) {
            this.lure_title.text = "Empty";
            this.lure_quantity.text = string.Empty;
        }
        else {
            this.lure_title.text = this.fishing_profile.metadata_lure.title;
            try {
                this.lure_quantity.text = FishingManager.instance.gear_inventory[this.fishing_profile.metadata_lure.name].ToString();
            }
            catch {
                this.lure_quantity.text = string.Empty;
            }
        }

        if (this.fishing_profile.metadata_line == null) {
            this.line_title.text = "Empty";
            this.line_quantity.text = string.Empty;
        }
        else {
            this.line_title.text = this.fishing_profile.metadata_line.title;
            try {
                this.line_quantity.text = FishingManager.instance.gear_inventory[this.fishing_profile.metadata_line.name].ToString();
            }
            catch {
                this.line_quantity.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Stores fish_data for toggle_dump_fish and builds the prompt from its quantity and fish name,
    /// so a quantity of 12 reads "Dump 12 lbs of" followed by the name.
    /// </summary>
    public void open_dump_fish(fish_data data) {
        this.reset_windows();

        this.fish_data = data;

        this.fish_dump.SetActive(true);

        this.fish_dump_dialog.text = "Dump " + this.fish_data.quantity.ToString() + " lbs of " + this.fish_data.metadata.name + " back into the ocean? This will free up storage and replenish quota.";
    }

    /// <summary>
    /// Shows the drone offer that toggle_buy_drone charges 100 gold for.
    /// </summary>
    public void open_drone_purchase() {
        this.reset_windows();

        this.drone_purchase.SetActive(true);
    }

    /// <summary>
    /// Asks to switch to b. When b is already the current boat or is not deployed, nothing opens
    /// and the strip stays as it was; otherwise b is stored for toggle_switch_boat.
    /// </summary>
    public void open_switch_boat(boat b) {
        if (GameManager.instance.current_boat != b) {
            
            if (!b.deployed) {
                return;
            }

            this.boat = b;

            this.reset_windows();

            this.switch_boat.SetActive(true);
            this.switch_boat_text.text = "Switch to the " + this.boat.boat_name + "?";
        }
    }

    /// <summary>
    /// Shared first step of every displayed view: it hides every panel and sub-button, disables
    /// guard and the button, then activates the strip and restarts "open" from time zero.
    /// port_price_cash is the one element switched on here, so port branches that want it hidden
    /// must do so afterwards. A panel added to this class has to be switched off here too, or it
    /// stays visible behind the next view.
    /// </summary>
    public void reset_windows() {
        // Control.
        this.button.SetActive(false);

        //Huds.
        this.sell.SetActive(false);
        this.mod.SetActive(false);
        this.tow.SetActive(false);
            this.contract_posting.SetActive(false);
                this.achievement.SetActive(false);

                    this.radio_menu.SetActive(false);
                    this.text.SetActive(false);
                    this.picture.SetActive(false);
                    this.flag.SetActive(false);

                    this.fish_info.SetActive(false);
                    this.rate.SetActive(false);
                    this.message.SetActive(false);

                    this.super_soak.SetActive(false);
                    this.cancel_soak.SetActive(false);
                    this.port.SetActive(false);
                    this.fishing_spot.SetActive(false);
                    
                    // Every view starts with guard disabled; dialogs that need it enable it after
                    // this call.
                    this.guard.enabled = false;

                    this.contract_posting_prompt.gameObject.SetActive(false);
                    
                    this.contract_posting_button_cancel_contract.gameObject.SetActive(false);
                    this.contract_posting_button_return.gameObject.SetActive(false);
                    
                    this.contract_posting_button_decline.gameObject.SetActive(false);
                    this.contract_posting_button_accept.gameObject.SetActive(false);

                    this.contract_posting_complete.SetActive(false);

                    this.port_button_go_here.SetActive(false);
                    this.port_button_info.SetActive(false);
                    this.port_button_unlock.SetActive(false);
                    this.port_button_unlock_level.SetActive(false);
                    this.port_unlock.gameObject.SetActive(false);
                    this.port_prices.SetActive(false);
                    this.port_price_cash.gameObject.SetActive(true);
                    this.port_hud.SetActive(false);

                    this.landmark.gameObject.SetActive(false);

                    this.fishing_loadout_menu.SetActive(false);
                    this.fishing_loadout_purchase.SetActive(false);

                    this.fish_population.SetActive(false);
                    this.fish_surge.SetActive(false);

                    this.fish_dump.SetActive(false);

                    this.level_up.SetActive(false);

                    this.drone_purchase.SetActive(false);

                    this.switch_boat.SetActive(false);

        // Activating here lets any open_* call pop the strip up even when it was hidden, without
        // going through the queue.
        this.gameObject.SetActive(true);

        this.anim.enabled = true;
        this.anim.Play("open", 0, 0);
    }

    /// <summary>
    /// Sells the current boat for 70% of get_sale_value rounded up, so 10001 gives 7000.7 and pays
    /// 7001 cash. The avatar is unparented before the boat is cleared from its boat point and from
    /// GameManager. Then the boat's save is deleted, the cash is paid and user data is saved.
    /// Finally the dock menu returns and the strip closes.
    /// </summary>
    public void toggle_sell_yes() {
        int cash = Mathf.CeilToInt(GameManager.instance.current_boat.get_sale_value() * 0.7f);

        // Promote the player avatar prior to sleeping.
        GameManager.instance.player_avatar.transform.SetParent(null);

        // Sleep the boat.
        boat boat = GameManager.instance.current_boat_point.boat;
        // The local boat variable keeps the reference delete_boat needs after both holders are
        // cleared.
        GameManager.instance.current_boat_point.boat = null;
        GameManager.instance.set_current_boat(null);

        SaveManager.instance.delete_boat(boat);

        GameManager.instance.apply_cash_profit(cash, true);
        SaveManager.instance.save_user_data();

        ui_hud.instance.switch_menu(menu_state.dock);

        this.toggle_stripe();
    }

    /// <summary>
    /// Declining returns to the dock and reverts visual changes made to the current boat.
    /// </summary>
    public void toggle_sell_no() {
        ui_hud.instance.switch_menu(menu_state.dock);

        // Revert any visual changes to this boat.
        SaveManager.instance.revert_visual_state(GameManager.instance.current_boat);

        this.toggle_stripe();
    }

    /// <summary>
    /// Confirms the gold purchase in the customize screen through toggle_buy_gold, then closes.
    /// </summary>
    public void toggle_mods_yes() {
        ui_hud.instance.dock.customize.toggle_buy_gold();
        this.toggle_stripe();
    }

    /// <summary>
    /// Hides the gold buy button. Only in dock_customize are visual changes reverted, the name and
    /// color change flags cleared and the dock menu restored; the strip closes in every menu state.
    /// </summary>
    public void toggle_mods_no() {
        ui_hud.instance.dock.customize.button_buy_gold.gameObject.SetActive(false);

        switch (ui_hud.instance.menu_state) {
            case menu_state.dock_customize:
                // Revert any visual changes to this boat.
                SaveManager.instance.revert_visual_state(GameManager.instance.current_boat);
                ui_hud.instance.dock.customize.name_changed = ui_hud.instance.dock.customize.color_changed = false;
                ui_hud.instance.switch_menu(menu_state.dock);
            break;
        }

        this.toggle_stripe();
    }

    /// <summary>
    /// Tows the current boat with a horn and a black flash. With tow_service gear the tow is free;
    /// otherwise cash_value times 0.05 is charged through apply_cash_penalty before the tow.
    /// </summary>
    public void toggle_tow_yes() {
        // Repair boat.
        if (GameManager.instance.current_boat.gear_equipped(gear_type.tow_service)) {
            AudioManager.instance.Play("fx_horn");
            ui_hud.instance.overlay.black_flash();
            GameManager.instance.current_boat.tow();
            this.toggle_stripe();
        }
        else {
            GameManager.instance.apply_cash_penalty(GameManager.instance.current_boat.cash_value * 0.05f, true);
            AudioManager.instance.Play("fx_horn");
            ui_hud.instance.overlay.black_flash();
            GameManager.instance.current_boat.tow();
            this.toggle_stripe();
        }
    }

    /// <summary>
    /// Refuels the current boat for its blue_chip_cost when attempt_purchase_blue_chip allows it.
    /// Otherwise the strip closes, the current menu is kept in pre_purchase_menu_state and the blue
    /// chip purchase menu opens.
    /// </summary>
    public void toggle_refuel() {
        // Charging happens only after attempt_purchase_blue_chip succeeds, and the penalty uses
        // the same blue_chip_cost.
        if (GameManager.instance.attempt_purchase_blue_chip(GameManager.instance.current_boat.blue_chip_cost)) {
            GameManager.instance.apply_blue_chip_penalty(GameManager.instance.current_boat.blue_chip_cost, true);
            GameManager.instance.current_boat.refuel();
            this.toggle_stripe();
        }
        else {
            this.toggle_stripe();
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
        }
    }

    public void toggle_tow_no() {
        this.toggle_stripe();
    }

    /// <summary>
    /// Restocks every zone population for a fixed 10 blue chips. User data is saved after the
    /// charge and daily metrics after the restock; a shortfall goes to the blue chip purchase menu.
    /// </summary>
    public void toggle_fish_population_yes() {
        if (GameManager.instance.attempt_purchase_blue_chip(10)) {
            AudioManager.instance.Play("fx_splash_emerge");
            GameManager.instance.apply_blue_chip_penalty(10, true);
            SaveManager.instance.save_user_data();

            ZoneManager.instance.restock_population();
            SaveManager.instance.save_daily_metrics();
            // queue_next after sending swaps the prompt for this message, because the active strip
            // made send_message only enqueue it.
            this.send_message("All fish populations have been restored!");
            this.queue_next();
        }
        else {
            this.toggle_stripe();
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
        }
    }

    public void toggle_fish_population_no() {
        this.toggle_stripe();
    }

    /// <summary>
    /// Same flow as the population restock, but priced at the stored fish's fish_surge_cost and
    /// boosting only that fish through surge_population.
    /// </summary>
    public void toggle_fish_surge_yes() {
        if (GameManager.instance.attempt_purchase_blue_chip(this.metadata.fish_surge_cost)) {
            AudioManager.instance.Play("fx_splash_emerge");
            GameManager.instance.apply_blue_chip_penalty(this.metadata.fish_surge_cost, true);
            SaveManager.instance.save_user_data();

            ZoneManager.instance.surge_population(this.metadata);
            SaveManager.instance.save_daily_metrics();
            this.send_message("The " + this.metadata.name + " population has been boosted!");
            this.queue_next();
        }
        else {
            this.toggle_stripe();
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
        }
    }

    /// <summary>
    /// Saves the current boat and closes.
    /// </summary>
    public void toggle_save() {
        SaveManager.instance.save_boat(GameManager.instance.current_boat);
        this.toggle_stripe();
    }

    /// <summary>
    /// Reopens the strip as the tow dialog, replacing whatever panel is showing.
    /// </summary>
    public void toggle_tow() {
        this.open_tow_dialog();
    }

    /// <summary>
    /// Time machine: charges blue_chip_cost, super soaks every pin of the current boat, saves user
    /// data and the boat, then shows the confirmation. Without enough blue chips it goes to the
    /// purchase menu, as toggle_refuel does.
    /// </summary>
    public void toggle_time_machine() {
        if (GameManager.instance.attempt_purchase_blue_chip(GameManager.instance.current_boat.blue_chip_cost)) {
            GameManager.instance.apply_blue_chip_penalty(GameManager.instance.current_boat.blue_chip_cost, true);
            GameManager.instance.current_boat.super_soak_pins();
            SaveManager.instance.save_user_data();
            SaveManager.instance.save_boat(GameManager.instance.current_boat);
            this.send_message("All traps from this boat have been super soaked! Enjoy a 3x yield bonus!");
            this.queue_next();
        }
        else {
            this.toggle_stripe();
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.switch_menu(menu_state.purchase_blue_chip);
        }
    }

    /// <summary>
    /// Offers a new contract when CareerManager has a free slot. The nearest marina comes from the
    /// current boat. A null marina, or a null contract from generate_random_contract, ends with an
    /// explanatory message instead of a dialog. A generated contract is kept in contract_data for
    /// toggle_contract_accept.
    /// </summary>
    public void toggle_find_contract() {
        if (CareerManager.instance.contract_available()) {

            // Get closest marina.
            marina marina = GameManager.instance.current_boat.find_closest_marina();
            if (marina == null) {
                // Each early exit sends a message and calls queue_next, so the message replaces
                // the radio panel while the strip stays up.
                this.send_message("Marina out of range (40 km minimum). Move closer to a owned marina to receive jobs.");
                this.queue_next();
                return;
            }

            this.contract_data = CareerManager.instance.generate_random_contract(marina);
            if (this.contract_data == null) {
                this.send_message("No jobs are offered at " + marina.title + " for your level.");
                this.queue_next();
                return;
            }

            this.open_contract_dialog(this.contract_data);
        }
        else {
            this.send_message("All contract slots have been filled. Complete or cancel contracts to make room for more.");
            this.queue_next();
        }
    }

    /// <summary>
    /// Adds the contract generated by toggle_find_contract, saves, and replaces the offer with a
    /// confirmation.
    /// </summary>
    public void toggle_contract_accept() {
        AudioManager.instance.Play("fx_cash_register");
        CareerManager.instance.add_contract(this.contract_data);
        SaveManager.instance.save_user_data();
        this.send_message("The contract has been added. Check progress through the Career menu.");
        this.queue_next();
    }

    /// <summary>
    /// Removes contract_data, stored by open_contract_dialog_full, closes, then reloads the career
    /// menu so the removed contract disappears from it.
    /// </summary>
    public void toggle_contract_cancel() {
        CareerManager.instance.remove_contract(this.contract_data);
        this.toggle_stripe();

        // Update career dialog.
        ui_hud.instance.main_menu.career.load_metadata();
    }

    /// <summary>
    /// Greys every star, then whites the first value of them: toggle_star(3) lights stars 1 to 3
    /// and leaves 4 and 5 grey. Values outside 1 to 5 leave all five grey but are still stored.
    /// </summary>
    public void toggle_star(int value) {
        this.rate_star_value = value;

        this.rate_star_1.color = this.rate_star_2.color = this.rate_star_3.color = this.rate_star_4.color = this.rate_star_5.color = Color.grey;
        switch (this.rate_star_value) {
            case 1: this.rate_star_1.color = Color.white; break;
            case 2: this.rate_star_1.color = this.rate_star_2.color = Color.white; break;
            case 3: this.rate_star_1.color = this.rate_star_2.color = this.rate_star_3.color = Color.white; break;
            case 4: this.rate_star_1.color = this.rate_star_2.color = this.rate_star_3.color = this.rate_star_4.color = Color.white; break;
            case 5: this.rate_star_1.color = this.rate_star_2.color = this.rate_star_3.color = this.rate_star_4.color = this.rate_star_5.color = Color.white; break;
        }
    }

    /// <summary>
    /// Four or five stars open the rating link, mark the reward claimed and queue a gold-icon
    /// thank-you whose UnityEvent adds 5 gold. Lower ratings open the feedback panel instead. The
    /// thank-you is queued with post left false, so the gold is granted through callback(), not
    /// finish_message.
    /// </summary>
    public void toggle_send_rating() {
        if (this.rate_star_value >= 4) {
            MobileServicesManager.instance.hyperlink_rating();
            GameManager.instance.reward_rating_claimed = true;
            UnityEvent payout = new UnityEvent();
            payout.AddListener( () => GameManager.instance.apply_gold_profit(5, true));
            ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "Thank you for rating- here's a 5 gold reward!", payout);
            // queue_next shows the thank-you in place of the rating panel; the purchase screen is
            // reloaded after reward_rating_claimed has been set.
            this.queue_next();
            ui_hud.instance.purchase.load_metadata();
        }
        else {
            this.open_send_message_dialog();
        }
    }

    /// <summary>
    /// Dismissing feedback still grants the same 5 gold reward and marks it claimed, without
    /// opening the support link.
    /// </summary>
    public void toggle_cancel_send_message() {
        UnityEvent payout = new UnityEvent();
        payout.AddListener( () => GameManager.instance.apply_gold_profit(5, true));
        
        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "Thank you for the feedback- here's a 5 gold reward!", payout);
        GameManager.instance.reward_rating_claimed = true;
        this.queue_next();
        ui_hud.instance.purchase.load_metadata();
    }

    /// <summary>
    /// Opens the support link, then grants the 5 gold feedback reward exactly as
    /// toggle_cancel_send_message does.
    /// </summary>
    public void toggle_send_message() {
        MobileServicesManager.instance.hyperlink_support();

        UnityEvent payout = new UnityEvent();
        payout.AddListener( () => GameManager.instance.apply_gold_profit(5, true));
        
        ui_hud.instance.info_stripe.send_message(ui_hud.instance.icon_gold, "Thank you for the feedback- here's a 5 gold reward!", payout);
        GameManager.instance.reward_rating_claimed = true;
        this.queue_next();
        ui_hud.instance.purchase.load_metadata();
    }

    /// <summary>
    /// Closes and lets the map menu queue its payout without super soaking.
    /// </summary>
    public void toggle_super_soak_no() {
        this.toggle_stripe();
        ui_hud.instance.map_menu.queue_payout();
    }

    /// <summary>
    /// Closes, queues the map payout, then super soaks the map's pins; the payout is queued before
    /// the soak.
    /// </summary>
    public void toggle_super_soak_yes() {
        this.toggle_stripe();
        ui_hud.instance.map_menu.queue_payout();
        ui_hud.instance.map_menu.super_soak_pins();
    }

    /// <summary>
    /// Closes and cancels the map's automatic soaking.
    /// </summary>
    public void toggle_cancel_soak_yes() {
        this.toggle_stripe();
        ui_hud.instance.map_menu.cancel_auto_soak();
    }

    /// <summary>
    /// Unlocks the pin's marina. Ports and oil derricks with custom_price are paid in cash at
    /// cash_value; other ports and oil derricks cost 25 gold, and plain marinas cost 50 gold. Each
    /// success clears locked, updates culling, saves user data and core unlocks and reloads the
    /// pin's pop-up. A gold shortfall stores the menu state, queues an insufficient-funds notice
    /// and switches to the gold purchase menu.
    /// </summary>
    public void toggle_port_unlock() {
        int price_gold = 0;
        int price_cash = 0;

        // Price.
        if (this.pin.marina.port || this.pin.marina.oil_derrick) {

            // Custom price.
            if (this.pin.marina.custom_price) {
                price_cash = this.pin.marina.cash_value;
                price_gold = Mathf.CeilToInt((price_cash / 100f) * 0.5f);

                if (GameManager.instance.attempt_purchase_cash(price_cash)) {
                    GameManager.instance.apply_cash_penalty(price_cash, true);
                    this.pin.marina.locked = false;
                    this.pin.marina.update_culling();
                    this.toggle_stripe();
                    SaveManager.instance.save_user_data();
                    SaveManager.instance.save_core_unlocks();
                    this.pin.pop_up.load_metadata();
                }
            }

            // Normal price.
            else {
                price_gold = 25;

                if (GameManager.instance.attempt_purchase_gold(price_gold)) {
                    GameManager.instance.apply_gold_penalty(price_gold, true);
                    this.pin.marina.locked = false;
                    this.pin.marina.update_culling();
                    this.toggle_stripe();
                    SaveManager.instance.save_user_data();
                    SaveManager.instance.save_core_unlocks();
                    this.pin.pop_up.load_metadata();
                }
                else {
                    ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                    ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
                    ui_hud.instance.switch_menu(menu_state.purchase_gold);
                    this.queue_next();
                }
            }
        }

        // Not Port.
        else {
            price_gold = 50;

            if (GameManager.instance.attempt_purchase_gold(price_gold)) {
                GameManager.instance.apply_gold_penalty(price_gold, true);
                this.pin.marina.locked = false;
                this.pin.marina.update_culling();
                // Marinas also add 1 to the career marina_count; open_port_dialog later overwrites
                // that stat with a recount.
                CareerManager.instance.add("marina_count", 1);

                // Unlocking a marina also unlocks its state flag once: if the flag exists and is
                // still locked, it is marked unlocked and a flag notice is queued whose callback
                // plays the flag sound.
                material_flag flag = ui_hud.instance.get_flag(this.pin.marina.flag_state_id);
                if (flag != null && !flag.unlocked) {
                    flag.unlocked = true;

                    UnityEvent callback = new UnityEvent();
                    callback.AddListener( () => {
                        AudioManager.instance.Play("fx_flag");
                    });
                    ui_hud.instance.info_stripe.send_message(flag.texture, "\"" + flag.name + "\" flag unlocked!", callback);
                }

                SaveManager.instance.save_user_data();
                SaveManager.instance.save_core_unlocks();
                this.pin.pop_up.load_metadata();
                // queue_next shows the flag notice when it is the queue head, or plays the close
                // animation when the queue is empty.
                this.queue_next();
            }
            else {
                ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
                ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
                ui_hud.instance.switch_menu(menu_state.purchase_gold);
                this.queue_next();
            }
        }
    }

    /// <summary>
    /// Sends the player to the pin's marina. The gameplay menu state becomes dock, and
    /// current_marina is replaced and saved only when it differs. Then the marina's first boat
    /// point becomes current and ui_hud.back() runs before the strip closes.
    /// </summary>
    public void toggle_port_go_here() {

        ui_hud.instance.gameplay_menu_state = menu_state.dock;

        // Current marina.
        if (GameManager.instance.current_marina != this.pin.marina) {
            GameManager.instance.current_marina = this.pin.marina;
            SaveManager.instance.save_user_data();
        }

        // Index 0 is read directly, so the marina needs at least one boat point.
        GameManager.instance.current_boat_point = this.pin.marina.boat_points[0];
        ui_hud.instance.back();

        this.toggle_stripe();
    }

    /// <summary>
    /// Opens the marina selection screen for the pin's marina with its barrier on, hides the map
    /// menu and closes the strip.
    /// </summary>
    public void toggle_port_info() {
        ui_hud.instance.marina_selection.marina_tile.marina = this.pin.marina;
        ui_hud.instance.marina_selection.load_metadata();
        ui_hud.instance.marina_selection.barrier.SetActive(true);

        ui_hud.instance.marina_selection.gameObject.SetActive(true);

        ui_hud.instance.map_menu.gameObject.SetActive(false);

        this.toggle_stripe();
    }

    /// <summary>
    /// Buys the selected fishing slot for 25 gold. queue_next right after the charge closes the
    /// strip when nothing is queued. The profile is then unlocked and the fishing controls
    /// reloaded. Finally the boat, core unlocks and user data are saved and the boat's rod holders
    /// updated.
    /// </summary>
    public void toggle_buy_fishing_spot() {
        if (GameManager.instance.attempt_purchase_gold(25)) {
            GameManager.instance.apply_gold_penalty(25, true);
            this.queue_next();
            this.fishing_profile.locked = false;

            ui_hud.instance.fishing_controls.load_metadata();

            AudioManager.instance.Play("fx_power_drill");
            SaveManager.instance.save_boat(GameManager.instance.current_boat);
            SaveManager.instance.save_core_unlocks();
            SaveManager.instance.save_user_data();
            GameManager.instance.current_boat.update_rod_holders();
        }
        else {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
            this.queue_next();
        }
    }

    /// <summary>
    /// Buys loadout slot fishing_loadout_index for 25 gold and sets the matching loadout_X_unlocked
    /// flag, then saves and reloads the tacklebox.
    /// </summary>
    public void toggle_buy_fishing_loadout() {
        if (GameManager.instance.attempt_purchase_gold(25)) {
            GameManager.instance.apply_gold_penalty(25, true);
            this.queue_next();
            AudioManager.instance.Play("fx_power_drill");

            switch (this.fishing_loadout_index) {
                case 0: FishingManager.instance.loadout_A_unlocked = true; break;
                case 1: FishingManager.instance.loadout_B_unlocked = true; break;
                case 2: FishingManager.instance.loadout_C_unlocked = true; break;
                case 3: FishingManager.instance.loadout_D_unlocked = true; break;
            }

            SaveManager.instance.save_user_data();
            ui_hud.instance.tacklebox.load_metadata();

        }
        else {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
            this.queue_next();
        }
    }

    /// <summary>
    /// Copies the equipped fishing profile into the selected loadout, refreshes the gear rows and
    /// saves user data.
    /// </summary>
    public void toggle_fishing_loadout_save() {
        this.fishing_profile.save_loadout(GameManager.instance.current_fishing_profile);
        this.update_fishing_loadout_display();

        SaveManager.instance.save_user_data();
        AudioManager.instance.Play("fx_click");
    }

    /// <summary>
    /// Loads the selected loadout onto the equipped profile only when is_repaired() holds; the
    /// current gear is dismantled first, then load_loadout applies the loadout. Damaged gear gets a
    /// warning message instead.
    /// </summary>
    public void toggle_fishing_loadout_load() {
        if (GameManager.instance.current_fishing_profile.is_repaired()) {
            GameManager.instance.current_fishing_profile.dismantle();
        
            GameManager.instance.current_fishing_profile.load_loadout(this.fishing_profile);
            AudioManager.instance.Play("fx_click");
            AudioManager.instance.Play("fx_power_drill");
            ui_hud.instance.tacklebox.load_metadata();
            this.queue_next();
        }
        else {
            this.send_message("Parts of your gear are damaged, repair them before loading a loadout!");
            this.queue_next();
        }
    }

    /// <summary>
    /// Recomputes the difference at purchase time from target_level and the current level, so the
    /// price equals the dialog's only while the level is unchanged. On success the level is set,
    /// that many basic chests are added and data is saved. Then the top bar and current menu are
    /// reloaded and a notice is shown.
    /// </summary>
    public void toggle_buy_level_up() {
        int difference = (this.target_level - GameManager.instance.level);
        int price_gold = difference * 20;

        if (GameManager.instance.attempt_purchase_gold(price_gold)) {
            GameManager.instance.apply_gold_penalty(price_gold, true);
            AudioManager.instance.Play("fx_power_drill");

            GameManager.instance.level = this.target_level;

            // Each bought level adds one basic chest, the count promised in
            // open_unlock_level_dialog.
            GameManager.instance.chest_basic_count += difference;

            SaveManager.instance.save_user_data();

            ui_hud.instance.top_bar.load_metadata();
            ui_hud.instance.switch_menu(ui_hud.instance.menu_state);

            ui_hud.instance.info_stripe.send_message("You've leveled up! Don't forget to open your chests in the + menu!");
            this.queue_next();
        }
        else {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
            this.queue_next();
        }
    }

    /// <summary>
    /// Dumps the stored fish_data from the current boat, reloads the inventory stack, plays a
    /// splash and closes.
    /// </summary>
    public void toggle_dump_fish() {
        GameManager.instance.current_boat.dump_fish(this.fish_data);
                            
        // Update stack UI.
        ui_hud.instance.boat_controls.load_inventory();
        AudioManager.instance.Play("fx_splash_emerge");

        this.toggle_stripe();
    }
    
    /// <summary>
    /// Unlocks the drone for 100 gold; a shortfall goes to the gold purchase menu with a notice.
    /// </summary>
    public void toggle_buy_drone() {
        if (GameManager.instance.attempt_purchase_gold(100)) {
            GameManager.instance.apply_gold_penalty(100, true);
            GameManager.instance.drone_unlocked = true;
            SaveManager.instance.save_user_data();
            this.toggle_stripe();
        }
        else {
            ui_hud.instance.pre_purchase_menu_state = ui_hud.instance.menu_state;
            ui_hud.instance.info_stripe.send_message("Insufficient funds. Buy gold or earn cash by fishing!");
            ui_hud.instance.switch_menu(menu_state.purchase_gold);
            this.queue_next();
        }
    }

    /// <summary>
    /// Makes the boat chosen in open_switch_boat current, shows the boat menu and closes.
    /// </summary>
    public void toggle_switch_boat() {
        GameManager.instance.set_current_boat(this.boat);
        ui_hud.instance.switch_menu(menu_state.boat);
        this.toggle_stripe();
    }
}
